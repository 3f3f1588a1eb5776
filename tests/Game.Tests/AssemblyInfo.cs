using System;
using System.Reflection;
using Xunit;
using Xunit.Sdk;

// The engine stand-in, the bridge and the game keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: Game.Tests.EndTempPrefs]

namespace Game.Tests
{
	// After each test, its PlayerPrefs file in the temp folder goes.
	[AttributeUsage(AttributeTargets.Assembly)]
	sealed class EndTempPrefsAttribute : BeforeAfterTestAttribute
	{
		public override void After(MethodInfo test) { TempPrefs.End(); }
	}
}
