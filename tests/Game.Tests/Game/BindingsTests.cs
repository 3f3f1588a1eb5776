using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

namespace Game.Tests
{
	public class BindingsTests
	{
		// Every binding of the game's scripts creates an instance of exactly the type it
		// reports; a binding that doesn't override CreateInstance creates none and only reports.
		[Fact]
		public void EveryBindingCreatesItsTypeOrReportsIt()
		{
			EngineLoop.Reset();
			Type[] bindings = typeof(BaseUnit).Assembly.GetTypes()
				.Where(t => t.Namespace == "UnityEngine.Internal.Types" && typeof(TypeBindingBase).IsAssignableFrom(t))
				.ToArray();
			var reportOnly = new List<Type>();
			foreach (Type b in bindings)
			{
				TypeBindingBase binding = (TypeBindingBase)Activator.CreateInstance(b);
				Type type = binding.GetSystemType();
				Assert.True(type != null, b.Name);
				object instance = binding.CreateInstance();
				if (b.GetMethod("CreateInstance").DeclaringType == b)
				{
					Assert.True(instance != null && instance.GetType() == type, b.Name);
				}
				else
				{
					Assert.Null(instance);
					reportOnly.Add(type);
				}
			}
			Assert.True(bindings.Length > 100, bindings.Length.ToString());
			Assert.Contains(typeof(UnitNameEnum), reportOnly);
			Assert.Contains(typeof(ListExt.ListExtension), reportOnly);
		}
	}
}
