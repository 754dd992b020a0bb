/*
 * Checks, through MEF composition over the example assembly, that one IEditor export exists with
 * NoteEditor as its ModuleName metadata. Also checks that LReturn's ErrorMsgDetail falls back to
 * the error message when no detail is given.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using LNInterface;
using LNInterface.Example;
using Xunit;

namespace Tests
{
    public class LNInterfaceTests
    {
        [Fact]
        public void Composition_exports_the_module_under_IEditor_with_its_ModuleName()
        {
            var container = new CompositionContainer(new AssemblyCatalog(typeof(NoteEditor).Assembly));

            // Single() throws on zero or several IEditor exports, so an extra export also fails
            // the test.
            Lazy<IEditor, IModuleAttribute> module = container.GetExports<IEditor, IModuleAttribute>().Single();

            Assert.Equal("NoteEditor", module.Metadata.ModuleName);
            Assert.IsType<NoteEditor>(module.Value);
        }

        [Fact]
        public void LReturn_ErrorMsgDetail_falls_back_to_ErrorMsg_and_keeps_a_given_detail()
        {
            Assert.Equal("failed", new LReturn(false, null, "failed").ErrorMsgDetail);
            Assert.Equal("disk full", new LReturn(false, null, "failed", "disk full").ErrorMsgDetail);
        }
    }
}
