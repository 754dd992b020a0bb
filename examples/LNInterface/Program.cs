using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using LNInterface;

namespace LNInterface.Example
{
    /// <summary>
    /// Plays the editor host: composes the modules of this assembly with MEF, prints each module's
    /// ModuleName and Name, and calls Execuate, answering the module's LCommon event.
    /// </summary>
    class Program
    {
        [ImportMany]
        public Lazy<IEditor, IModuleAttribute>[] Editors { get; set; }

        static void Main()
        {
            var host = new Program();
            new CompositionContainer(new AssemblyCatalog(typeof(Program).Assembly)).ComposeParts(host);
            foreach (Lazy<IEditor, IModuleAttribute> module in host.Editors)
            {
                Console.WriteLine("module {0}: {1}", module.Metadata.ModuleName, module.Value.Name);
                module.Value.LCommon += OnCommon;
                string error;
                var result = (LReturn)module.Value.Execuate("Publish", "Hello from the host", out error);
                Console.WriteLine("LReturn IsOK={0} ErrorMsg={1} ErrorMsgDetail={2}", result.IsOK, result.ErrorMsg, result.ErrorMsgDetail);
            }
        }

        static LReturn OnCommon(object sender, string eventName, LEventArgs e)
        {
            Console.WriteLine("host got {0}: {1}", eventName, e.Argument);
            return new LReturn(false, null, "the host keeps no notes");
        }
    }
}
