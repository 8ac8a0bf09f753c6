using System.Reflection;
using Xunit;

namespace Dorvodor.Xvds.Tests
{
    /// <summary>032's reflection binder (left out of the library's build, compiled here from its source) as Type.InvokeMember uses it.</summary>
    public class TypeMatchBinderTests
    {
        public class Target
        {
            public int Count;
            public string Text;
            public static string Echo(string text) => text ?? "none";
            public string Name { get; set; }
        }

        [Fact]
        public void NullArgumentsBindToReferenceParameters()
        {
            Assert.Equal("none", typeof(Target).InvokeMember("Echo", BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod, new TypeMatchBinder(), null, new object[] { null }));
        }

        [Fact]
        public void FieldsAndPropertiesBindByTheirDeclaredType()
        {
            var binder = new TypeMatchBinder();
            FieldInfo[] fields = typeof(Target).GetFields();
            Assert.Equal("Count", binder.BindToField(BindingFlags.SetField, fields, 3, null).Name);
            Assert.Equal("Text", binder.BindToField(BindingFlags.SetField, fields, "three", null).Name);
            Assert.Equal("Text", binder.BindToField(BindingFlags.SetField, fields, null, null).Name);
            Assert.Equal("Name", binder.SelectProperty(BindingFlags.GetProperty, typeof(Target).GetProperties(), typeof(string), new System.Type[0], null).Name);
        }
    }
}
