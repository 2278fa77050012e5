// Stand-in for Refly's NameConformer (a CodeDom helper library, not served): shapes the names of
// fields (camel case) and properties (capitalized) when its flags are on.
namespace Refly
{
    public class NameConformer
    {
        public bool Camelize { get; set; } = true;
        public bool Capitalize { get; set; } = true;

        public string ToCamel(string name)
        {
            return Camelize && name.Length > 0 ? char.ToLowerInvariant(name[0]) + name.Substring(1) : name;
        }

        public string ToCapitalized(string name)
        {
            return Capitalize && name.Length > 0 ? char.ToUpperInvariant(name[0]) + name.Substring(1) : name;
        }
    }
}
