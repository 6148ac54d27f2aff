/*
 * Uses reflection to check that each public static string property of the resources class returns
 * text that is neither null nor empty.
 */
using System.Linq;
using System.Reflection;
using Xunit;

namespace NPit.Tests
{
    public class ResourcesTests
    {
        //画面とメッセージの全テキストが埋め込みリソースから取得できること
        [Fact]
        public void EveryTextIsEmbedded()
        {
            // Only string-typed properties are checked.
            foreach (PropertyInfo property in typeof(NPit.Properties.Resources).GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.PropertyType == typeof(string)))
            {
                // Passing the property name as the message makes a failing assertion report which
                // resource is empty.
                Assert.False(string.IsNullOrEmpty((string)property.GetValue(null)), property.Name);
            }
        }
    }
}
