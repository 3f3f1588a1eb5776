using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Infantry spawned together and moving as one: the members ride along as children of the group
/// and run no activity of their own. A hit on the group goes to its members; the group is done
/// once its last member has died.
/// </summary>
public class UnitGroup : BaseUnit
{
	public List<BaseUnit> members = new List<BaseUnit>();
	
	/// <summary>
	/// An explosive bullet or a forced explosion hits every member, a plain hit only the first
	/// one. Returns the number of members left.
	/// </summary>
	public override int Hit(int damage, Gun gun, Bullet bullet, bool forceExplosion, float explX, float explY, float explRadius) {
		bool all = bullet != null && bullet.IsExplosive || forceExplosion;
		foreach(BaseUnit member in members.ToArray()) {
			member.Hit(damage, gun, bullet, forceExplosion, explX, explY, explRadius);
			if(!all) {
				break;
			}
		}
		return members.Count;
	}
	
	public void RemoveMember(BaseUnit unit) {
		members.Remove(unit);
		if(members.Count == 0) {
			dead = true;
			collider.enabled = false;
		}
	}
	
	protected internal UnitGroup(System.UIntPtr dummy) : base(dummy) {}
}
