using System.Reflection;
using Xunit;

namespace Dorvodor.Registration.Api.Tests
{
    /// <summary>027's reflection binder (left out of the library's build, compiled here from its source) as Type.InvokeMember uses it.</summary>
    public class SignatureBinderTests
    {
        public class Target
        {
            public string Text = "set";
            public static string Echo(string text) => text ?? "none";
            public static T Same<T>(T value) => value;
        }

        private const BindingFlags Static = BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod;

        [Fact]
        public void NullArgumentsBindToReferenceParametersAndFields()
        {
            Assert.Equal("none", typeof(Target).InvokeMember("Echo", Static, new SignatureBinder(), null, new object[] { null }));
            Assert.Equal("Text", new SignatureBinder().BindToField(BindingFlags.SetField, typeof(Target).GetFields(), null, null).Name);
        }

        [Fact]
        public void AGenericMethodIsInvokedWithTheBindersTypeArguments()
        {
            Assert.Equal("x", typeof(Target).InvokeMember("Same", Static, new SignatureBinder(typeof(string), new[] { typeof(string) }), null, new object[] { "x" }));
        }
    }
}
