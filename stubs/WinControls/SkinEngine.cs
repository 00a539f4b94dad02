// Stands in for Sunisoft.IrisSkin.SkinEngine, a component that skins every form from a .ssk file. No skin
// is drawn here: the forms keep the system look, and SkinFile only records the file it was given.
using System.ComponentModel;

namespace Sunisoft.IrisSkin
{
    public class SkinEngine : Component
    {
        public SkinEngine() { }
        public SkinEngine(IContainer container) { container?.Add(this); }

        public string SkinFile { get; set; }
    }
}
