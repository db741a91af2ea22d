// Stand-in for Nini.Config's event argument classes (the Nini configuration library, which NuGet
// doesn't serve). BravaTro's Nini/Config delegates name them and use no member of theirs.
using System;

namespace Nini.Config
{
    public class ConfigEventArgs : EventArgs {}

    public class ConfigKeyEventArgs : EventArgs {}
}
