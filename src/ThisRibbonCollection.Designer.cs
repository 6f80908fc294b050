namespace dalvinor {
    using Microsoft.Office.Tools.Ribbon;
    
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "17.0.0.0")]
    internal sealed class ThisRibbonCollection : RibbonCollectionBase {
        internal main_form main_form {
            get {
                return this.GetRibbon<main_form>();
            }
        }
        internal ThisRibbonCollection(RibbonFactory factory) : base(factory) {
        }
    }
}
