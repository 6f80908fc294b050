/*
 * Holds the Excel application and task-pane collection that the host passes in. It publishes this
 * instance and the host's factory through Globals so other code can reach them statically. When
 * the host asks for ribbons, it gets a single main_form ribbon.
 */
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace dalvinor
{
    public partial class ThisAddIn
    {
        public Excel.Application Application;
        public CustomTaskPaneCollection CustomTaskPanes;

        //宿主加载插件时创建，传入宿主的工厂、Excel程序和任务窗格集合
        public ThisAddIn(Microsoft.Office.Tools.Excel.ApplicationFactory factory, Excel.Application application, CustomTaskPaneCollection customTaskPanes)
        {
            Application = application;
            CustomTaskPanes = customTaskPanes;
            // Globals.Ribbons reads Factory on every access, so these assignments must run before
            // any ribbon collection is requested.
            Globals.ThisAddIn = this;
            Globals.Factory = factory;
        }

        //宿主向插件取功能区
        public RibbonBase[] CreateRibbonObjects()
        {
            return new RibbonBase[] { new main_form() };
        }
    }
}
