/*
 * Stand-in for System.Waf, which no registry here serves: the module contract that the Manager
 * starts, with the two members it calls.
 */
namespace System.Waf.Applications
{
    public interface IModuleController
    {
        void Initialize();

        void Run();
    }
}
