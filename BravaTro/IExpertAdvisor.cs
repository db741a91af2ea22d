/*
 * InheritedExport makes MEF export every implementing class as IExpertAdvisor.
 */
using System.ComponentModel.Composition;

namespace BravaTro
{
    [InheritedExport]
    public interface IExpertAdvisor
    {
        int init();
        int deinit();
        int start();
        IMqlApi Api { get; set; }
    }
}
