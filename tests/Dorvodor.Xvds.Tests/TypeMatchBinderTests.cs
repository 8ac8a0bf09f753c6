using System.Reflection;
using Xunit;

namespace Dorvodor.Xvds.Tests
{
    /// <summary>032's reflection binder (left out of the library's build, compiled here from its source) as Type.InvokeMember uses it.</summary>
    public class TypeMatchBinderTests
    {
        public class Target
        {
            public static string Echo(string text) => text ?? "none";
        }

        [Fact]
        public void NullArgumentsBindToReferenceParameters()
        {
            Assert.Equal("none", typeof(Target).InvokeMember("Echo", BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod, new TypeMatchBinder(), null, new object[] { null }));
        }
    }
}
