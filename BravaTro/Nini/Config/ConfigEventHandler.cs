/*
 * Delegate signatures that pair a sender with ConfigEventArgs or ConfigKeyEventArgs.
 */
namespace Nini.Config
{
    public delegate void ConfigEventHandler(object sender, ConfigEventArgs e);
    public delegate void ConfigKeyEventHandler(object sender, ConfigKeyEventArgs e);
}
