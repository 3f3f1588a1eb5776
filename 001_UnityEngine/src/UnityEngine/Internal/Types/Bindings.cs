/*
 * Maps each of a set of game types to a small sealed binding derived from TypeBindingBase, so code
 * holding only a binding can get the matching System.Type and, for most bindings, a fresh
 * instance. Every binding's GetSystemType returns typeof one class. Where CreateInstance is
 * overridden, it builds that same class with UIntPtr.Zero as the only constructor argument, so the
 * returned object has exactly the type GetSystemType reports. Six bindings override only
 * GetSystemType and leave CreateInstance to TypeBindingBase: Poolable, TweenConfigExtensions,
 * UnitActivityEnum, UnitNameEnum, UnitTypeEnum and UnityObjExtensions. The bindings hold no
 * fields, share no state and need no call order.
 */
namespace UnityEngine.Internal.Types
{
    using System;

    /// <summary>
    /// Sealed, like every binding here, so no subclass can pull CreateInstance and GetSystemType
    /// apart; a new binding copies this two-override shape.
    /// </summary>
    public sealed class PauseObjectsBinding : TypeBindingBase
    {
        /// <summary>
        /// Returns object rather than PauseObjects, so callers must cast; the cast succeeds because
        /// the instance built below is exactly the type GetSystemType reports.
        /// </summary>
        public override object CreateInstance()
        {
            // UIntPtr.Zero is the sole argument in every CreateInstance override in this
            // namespace; if a target type's constructor signature changes, its line here must
            // change too or the build fails.
            return new PauseObjects(UIntPtr.Zero);
        }

        /// <summary>
        /// Worked example: for this binding, CreateInstance().GetType() == GetSystemType() is true,
        /// both sides being typeof(PauseObjects).
        /// </summary>
        public override Type GetSystemType()
        {
            return typeof(PauseObjects);
        }
    }

    public sealed class PauseStateBinding : TypeBindingBase
    {
        /// <summary>
        /// Each call constructs a separate PauseState and nothing is cached, so two calls return
        /// two distinct objects.
        /// </summary>
        public override object CreateInstance()
        {
            return new PauseState(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(PauseState);
        }
    }

    public sealed class PlayerInfoBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            // The new expression fixes the type at compile time, so renaming or removing
            // PlayerInfo breaks this binding at build time rather than at lookup time.
            return new PlayerInfo(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(PlayerInfo);
        }
    }

    /// <summary>
    /// Overrides only GetSystemType; CreateInstance is inherited unchanged from TypeBindingBase, so
    /// what a caller gets when asking this binding for an instance is decided there, not here.
    /// </summary>
    public sealed class PoolableBinding : TypeBindingBase
    {
        public override Type GetSystemType()
        {
            return typeof(Poolable);
        }
    }

    public sealed class PoolsBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            // Pools and PoolStorage have separate bindings; each CreateInstance builds only its
            // own type, and the two resulting objects have no link through this code.
            return new Pools(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(Pools);
        }
    }

    public sealed class PoolStorageBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new PoolStorage(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(PoolStorage);
        }
    }

    public sealed class ReloadingBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            // Like the others, this returns a new Reloading on every call; a caller that needs one
            // shared object must keep the first result itself.
            return new Reloading(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(Reloading);
        }
    }

    public sealed class RepeatManagerBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            // GetSystemType and CreateInstance name the same class independently, so if one is
            // edited the other must be edited with it to keep the pairing true.
            return new RepeatManager(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(RepeatManager);
        }
    }

    public sealed class RotatingGunUnitBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            // The instance is typed as object on return, so any RotatingGunUnit members are
            // reachable only after a cast by the caller.
            return new RotatingGunUnit(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(RotatingGunUnit);
        }
    }

    /// <summary>
    /// ScoreDisplay and SurvivalScoreDisplay each have their own binding, so looking up one never
    /// yields the other's type.
    /// </summary>
    public sealed class ScoreDisplayBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new ScoreDisplay(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(ScoreDisplay);
        }
    }

    public sealed class ScreenInfoBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            // GetSystemType needs no instance: typeof is resolved without calling the ScreenInfo
            // constructor, so a type lookup here never runs construction code.
            return new ScreenInfo(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(ScreenInfo);
        }
    }

    public sealed class ShootingActivityBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new ShootingActivity(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(ShootingActivity);
        }
    }

    public sealed class ShopBackButtonBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            // Calling this repeatedly builds a separate ShopBackButton each time, all with the
            // same UIntPtr.Zero argument.
            return new ShopBackButton(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(ShopBackButton);
        }
    }

    public sealed class ShopButtonCheckerBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new ShopButtonChecker(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(ShopButtonChecker);
        }
    }

    /// <summary>
    /// ShopInputManager and SurvivalInputManager are bound separately; each binding reports and
    /// builds only its own class.
    /// </summary>
    public sealed class ShopInputManagerBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new ShopInputManager(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(ShopInputManager);
        }
    }

    public sealed class SpawnCollisionCheckerBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            // Any exception thrown by the SpawnCollisionChecker constructor propagates straight
            // out of CreateInstance, since nothing here catches it.
            return new SpawnCollisionChecker(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(SpawnCollisionChecker);
        }
    }

    /// <summary>
    /// First of the sprite tween-property bindings (alpha, color, position, size); each builds its
    /// own class, and none shares an instance or a call with the others.
    /// </summary>
    public sealed class SpriteAlphaTweenPropertyBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new SpriteAlphaTweenProperty(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(SpriteAlphaTweenProperty);
        }
    }

    public sealed class SpriteColorTweenPropertyBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new SpriteColorTweenProperty(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(SpriteColorTweenProperty);
        }
    }

    public sealed class SpriteMeshListenerBinding : TypeBindingBase
    {
        /// <summary>
        /// GetType() on the object returned here equals typeof(SpriteMeshListener), the same value
        /// the override below returns.
        /// </summary>
        public override object CreateInstance()
        {
            return new SpriteMeshListener(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(SpriteMeshListener);
        }
    }

    public sealed class SpritePositionTweenPropertyBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new SpritePositionTweenProperty(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(SpritePositionTweenProperty);
        }
    }

    public sealed class SpriteSizeTweenPropertyBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new SpriteSizeTweenProperty(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(SpriteSizeTweenProperty);
        }
    }

    /// <summary>
    /// No field or constructor logic of its own; the binding's whole behavior is the two overrides.
    /// </summary>
    public sealed class StarsAnimBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new StarsAnim(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(StarsAnim);
        }
    }

    /// <summary>
    /// Every call yields a new StateManager, so a caller that treats the result as a single shared
    /// manager has to hold on to it.
    /// </summary>
    public sealed class StateManagerBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new StateManager(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(StateManager);
        }
    }

    public sealed class StoreItemBinding : TypeBindingBase
    {
        /// <summary>
        /// This explicit parameterless constructor has an empty body, so it adds nothing beyond the
        /// default the compiler would supply; creating a StoreItemBinding works the same as
        /// creating any other binding here.
        /// </summary>
        public StoreItemBinding()
        {
        }

        public override object CreateInstance()
        {
            return new StoreItem(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(StoreItem);
        }
    }

    public sealed class StoreXMLLoaderBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            // StoreXMLLoader and UnitXmlLoader have separate bindings, and each CreateInstance
            // builds only its own loader.
            return new StoreXMLLoader(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(StoreXMLLoader);
        }
    }

    public sealed class SurvivalInputManagerBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new SurvivalInputManager(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(SurvivalInputManager);
        }
    }

    /// <summary>
    /// SurvivalManager is built with the same UIntPtr.Zero argument as every other class created in
    /// this namespace.
    /// </summary>
    public sealed class SurvivalManagerBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new SurvivalManager(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(SurvivalManager);
        }
    }

    public sealed class SurvivalScoreDisplayBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new SurvivalScoreDisplay(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(SurvivalScoreDisplay);
        }
    }

    public sealed class TankGunBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            // Returning object keeps this override's signature identical to the base, so callers
            // can treat all bindings uniformly through TypeBindingBase.
            return new TankGun(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(TankGun);
        }
    }

    public sealed class TargetingTutorialBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new TargetingTutorial(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(TargetingTutorial);
        }
    }

    public sealed class TextManagerBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new TextManager(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(TextManager);
        }
    }

    /// <summary>
    /// TextShadow and TextShadowCreator are bound separately; asking either binding for an instance
    /// never produces the other type.
    /// </summary>
    public sealed class TextShadowBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new TextShadow(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(TextShadow);
        }
    }

    public sealed class TextShadowCreatorBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new TextShadowCreator(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(TextShadowCreator);
        }
    }

    /// <summary>
    /// As elsewhere, the type named in the new expression and in typeof must stay identical; a
    /// mismatch would make CreateInstance return something GetSystemType does not describe.
    /// </summary>
    public sealed class TextureLoaderBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new TextureLoader(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(TextureLoader);
        }
    }

    public sealed class TruckActivityBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new TruckActivity(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(TruckActivity);
        }
    }

    /// <summary>
    /// TutorialLauncher, TutorialObjects and TutorialState each get their own binding, and each
    /// call builds a fresh object of the one class named.
    /// </summary>
    public sealed class TutorialLauncherBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new TutorialLauncher(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(TutorialLauncher);
        }
    }

    public sealed class TutorialObjectsBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new TutorialObjects(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(TutorialObjects);
        }
    }

    public sealed class TutorialStateBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new TutorialState(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(TutorialState);
        }
    }

    /// <summary>
    /// Only GetSystemType is overridden, so this binding exposes TweenConfigExtensions for type
    /// lookup while instance creation is left to the inherited CreateInstance.
    /// </summary>
    public sealed class TweenConfigExtensionsBinding : TypeBindingBase
    {
        public override Type GetSystemType()
        {
            return typeof(TweenConfigExtensions);
        }
    }

    public sealed class UIInAppItemBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new UIInAppItem(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(UIInAppItem);
        }
    }

    public sealed class UIShopItemBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new UIShopItem(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(UIShopItem);
        }
    }

    /// <summary>
    /// Separate from SpriteAlphaTweenPropertyBinding: this one reports and builds
    /// UISpriteAlphaTweenProperty, a different class.
    /// </summary>
    public sealed class UISpriteAlphaTweenPropertyBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new UISpriteAlphaTweenProperty(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(UISpriteAlphaTweenProperty);
        }
    }

    public sealed class UnitActivityEnumBinding : TypeBindingBase
    {
        /// <summary>
        /// Empty explicit constructor, equivalent to the compiler default; the binding's behavior
        /// comes entirely from its one override.
        /// </summary>
        public UnitActivityEnumBinding()
        {
        }

        /// <summary>
        /// Callers get the type only; this binding never creates an instance.
        /// </summary>
        public override Type GetSystemType()
        {
            return typeof(UnitActivityEnum);
        }
    }

    public sealed class UnitCacheBinding : TypeBindingBase
    {
        /// <summary>
        /// UnitCache is rebuilt on every call; nothing in this binding keeps the instance between
        /// calls.
        /// </summary>
        public override object CreateInstance()
        {
            return new UnitCache(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(UnitCache);
        }
    }

    public sealed class UnitExploderBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new UnitExploder(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(UnitExploder);
        }
    }

    /// <summary>
    /// UnitExploder and UnitExplosionCollider have separate bindings, each pairing its own type in
    /// both overrides.
    /// </summary>
    public sealed class UnitExplosionColliderBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new UnitExplosionCollider(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(UnitExplosionCollider);
        }
    }

    public sealed class UnitFactoryBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new UnitFactory(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(UnitFactory);
        }
    }

    public sealed class UnitGroupBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new UnitGroup(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(UnitGroup);
        }
    }

    /// <summary>
    /// Same shape as UnitActivityEnumBinding: the type is available for lookup, and CreateInstance
    /// is inherited from TypeBindingBase.
    /// </summary>
    public sealed class UnitNameEnumBinding : TypeBindingBase
    {
        public UnitNameEnumBinding()
        {
        }

        public override Type GetSystemType()
        {
            return typeof(UnitNameEnum);
        }
    }

    public sealed class UnitPopupStateBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new UnitPopupState(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(UnitPopupState);
        }
    }

    public sealed class UnitSpawnerBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new UnitSpawner(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(UnitSpawner);
        }
    }

    /// <summary>
    /// Differs from UnitTypeEnumBinding below: this binding overrides CreateInstance and builds a
    /// UnitType, while that one only reports UnitTypeEnum.
    /// </summary>
    public sealed class UnitTypeBinding : TypeBindingBase
    {
        public UnitTypeBinding()
        {
        }

        public override object CreateInstance()
        {
            return new UnitType(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(UnitType);
        }
    }

    public sealed class UnitTypeEnumBinding : TypeBindingBase
    {
        /// <summary>
        /// Empty constructor as in the other lookup-only bindings; only GetSystemType is supplied.
        /// </summary>
        public UnitTypeEnumBinding()
        {
        }

        public override Type GetSystemType()
        {
            return typeof(UnitTypeEnum);
        }
    }

    public sealed class UnitXmlLoaderBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new UnitXmlLoader(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(UnitXmlLoader);
        }
    }

    /// <summary>
    /// Lookup-only binding: GetSystemType gives UnityObjExtensions, and creation is left to the
    /// base class.
    /// </summary>
    public sealed class UnityObjExtensionsBinding : TypeBindingBase
    {
        public override Type GetSystemType()
        {
            return typeof(UnityObjExtensions);
        }
    }

    public sealed class UtilsBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            // Utils is constructed with UIntPtr.Zero like every other class built here, so its
            // constructor must accept that single argument.
            return new Utils(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(Utils);
        }
    }

    /// <summary>
    /// Another tween-property binding, separate from the sprite ones; its CreateInstance builds
    /// only VolumeTweenProperty.
    /// </summary>
    public sealed class VolumeTweenPropertyBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new VolumeTweenProperty(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(VolumeTweenProperty);
        }
    }

    public sealed class WaveBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new Wave(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(Wave);
        }
    }

    /// <summary>
    /// WeaponBulletPrefabs, WeaponData and WeaponPrefabs are bound one class per binding, so each
    /// lookup returns exactly one of the three types.
    /// </summary>
    public sealed class WeaponBulletPrefabsBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new WeaponBulletPrefabs(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(WeaponBulletPrefabs);
        }
    }

    public sealed class WeaponDataBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new WeaponData(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(WeaponData);
        }
    }

    public sealed class WeaponPrefabsBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new WeaponPrefabs(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(WeaponPrefabs);
        }
    }

    /// <summary>
    /// A new type is added by appending another sealed class like this one, with both overrides or,
    /// as in the six lookup-only bindings, GetSystemType alone.
    /// </summary>
    public sealed class XmlNetLoaderBinding : TypeBindingBase
    {
        public override object CreateInstance()
        {
            return new XmlNetLoader(UIntPtr.Zero);
        }

        public override Type GetSystemType()
        {
            return typeof(XmlNetLoader);
        }
    }
}
