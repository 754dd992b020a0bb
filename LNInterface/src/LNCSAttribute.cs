/*
 * Marks a class for MEF export under the IEditor contract; the module name given to the
 * constructor becomes export metadata, readable through the IModuleAttribute view.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Forms;

namespace LNInterface
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class LNEditorAttribute : ExportAttribute, IModuleAttribute
    {
        public string ModuleName { get; private set; }
        public LNEditorAttribute(string moduleName) : base(typeof(IEditor)) { ModuleName = moduleName; }
    }

    public interface IModuleAttribute
    {
        string ModuleName { get; }
    }
}
