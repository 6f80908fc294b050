// Stand-in for the VSTO runtime (Microsoft.Office.Tools.*, Microsoft.Office.Core enums): ribbon model, custom task panes
// and worksheet host items, driven by ExcelHost instead of Office.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using XL = Microsoft.Office.Interop.Excel;

namespace Microsoft.Office.Core
{
    public enum RibbonControlSize { RibbonControlSizeRegular, RibbonControlSizeLarge }
    public enum MsoCTPDockPosition { msoCTPDockPositionLeft = 0, msoCTPDockPositionTop = 1, msoCTPDockPositionRight = 2, msoCTPDockPositionBottom = 3, msoCTPDockPositionFloating = 4 }
    public enum MsoCTPDockPositionRestrict { msoCTPDockPositionRestrictNone = 0, msoCTPDockPositionRestrictNoChange = 1, msoCTPDockPositionRestrictNoHorizontal = 2, msoCTPDockPositionRestrictNoVertical = 3 }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);
    public class RibbonControlEventArgs : EventArgs { public RibbonControl Control { get; internal set; } }
    public class RibbonUIEventArgs : EventArgs { }
    public enum RibbonControlIdType { Custom, Office }
    public class RibbonControlId { public RibbonControlIdType ControlIdType { get; set; } public string OfficeId { get; set; } }

    public class RibbonFactory
    {
        public List<RibbonBase> Ribbons { get; } = new List<RibbonBase>();
        public RibbonTab CreateRibbonTab() => new RibbonTab();
        public RibbonGroup CreateRibbonGroup() => new RibbonGroup();
        public RibbonButton CreateRibbonButton() => new RibbonButton();
        public RibbonToggleButton CreateRibbonToggleButton() => new RibbonToggleButton();
    }

    public class RibbonBase : Component
    {
        protected RibbonBase(RibbonFactory factory) { Factory = factory; factory.Ribbons.Add(this); }
        public RibbonFactory Factory { get; }
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        public string Name { get; set; }
        public string RibbonType { get; set; }
        public event RibbonUIEventHandler Load;
        /// <summary>
        /// Load fires only when the host calls RaiseLoad. In VSTO, Office raises it when it loads
        /// the ribbon.
        /// </summary>
        public void RaiseLoad() => Load?.Invoke(this, new RibbonUIEventArgs());
        /// <summary>
        /// SuspendLayout, ResumeLayout and PerformLayout have empty bodies here and in
        /// RibbonComponent, so nothing is deferred or laid out. In VSTO they suspend and resume the
        /// ribbon's layout logic.
        /// </summary>
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout = true) { }
        public void PerformLayout() { }
    }

    public class RibbonCollectionBase
    {
        readonly RibbonFactory factory;
        protected RibbonCollectionBase(RibbonFactory factory) { this.factory = factory; }
        protected T GetRibbon<T>() where T : RibbonBase => factory.Ribbons.OfType<T>().FirstOrDefault();
    }

    // Base of tabs, groups and controls; Changed tells the host that Label, Visible, Enabled or Checked changed.
    public class RibbonComponent : Component
    {
        string label; bool visible = true;
        public string Name { get; set; }
        public string Label { get => label; set => Set(ref label, value); }
        public bool Visible { get => visible; set => Set(ref visible, value); }
        public event EventHandler Changed;
        protected void Set<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value; Changed?.Invoke(this, EventArgs.Empty);
        }
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout = true) { }
        public void PerformLayout() { }
    }

    public class RibbonTab : RibbonComponent
    {
        public RibbonControlId ControlId { get; } = new RibbonControlId();
        public List<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup : RibbonComponent
    {
        public List<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonControl : RibbonComponent
    {
        bool enabled = true;
        public bool Enabled { get => enabled; set => Set(ref enabled, value); }
    }

    public class RibbonButton : RibbonControl
    {
        public Microsoft.Office.Core.RibbonControlSize ControlSize { get; set; }
        public System.Drawing.Image Image { get; set; }
        public bool ShowImage { get; set; }
        public event RibbonControlEventHandler Click;
        // Does nothing while the control is disabled or hidden, as a user could not click it.
        public virtual void PerformClick()
        {
            if (Enabled && Visible) Click?.Invoke(this, new RibbonControlEventArgs { Control = this });
        }
    }

    public class RibbonToggleButton : RibbonButton
    {
        bool isChecked;
        public bool Checked { get => isChecked; set => Set(ref isChecked, value); }
        public override void PerformClick()
        {
            if (!Enabled || !Visible) return;
            Checked = !Checked; base.PerformClick();
        }
    }
}

namespace Microsoft.Office.Tools
{
    public class CustomTaskPane
    {
        bool visible;
        internal CustomTaskPane(System.Windows.Forms.UserControl c, string title) { Control = c; Title = title; }
        public System.Windows.Forms.UserControl Control { get; }
        public string Title { get; }
        public int Width { get; set; } = 260;
        public Microsoft.Office.Core.MsoCTPDockPosition DockPosition { get; set; } = Microsoft.Office.Core.MsoCTPDockPosition.msoCTPDockPositionRight;
        public Microsoft.Office.Core.MsoCTPDockPositionRestrict DockPositionRestrict { get; set; }
        // New panes start hidden, as in VSTO.
        public bool Visible
        {
            get => visible;
            set { if (visible == value) return; visible = value; VisibleChanged?.Invoke(this, EventArgs.Empty); }
        }
        public event EventHandler VisibleChanged;
    }

    public class CustomTaskPaneCollection : IEnumerable<CustomTaskPane>
    {
        readonly List<CustomTaskPane> list = new List<CustomTaskPane>();
        // Raised when a pane is added or removed, or one's Visible changes.
        public event EventHandler Changed;
        public int Count => list.Count;
        public CustomTaskPane this[int i] => list[i];
        public CustomTaskPane Add(System.Windows.Forms.UserControl control, string title)
        {
            var p = new CustomTaskPane(control, title);
            p.VisibleChanged += (s, e) => Changed?.Invoke(this, EventArgs.Empty);
            list.Add(p); Changed?.Invoke(this, EventArgs.Empty);
            return p;
        }
        public bool Remove(CustomTaskPane p) { p.Visible = false; bool r = list.Remove(p); Changed?.Invoke(this, EventArgs.Empty); return r; }
        public IEnumerator<CustomTaskPane> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }
}

namespace Microsoft.Office.Tools.Excel
{
    public class ApplicationFactory
    {
        readonly Ribbon.RibbonFactory ribbons = new Ribbon.RibbonFactory();
        readonly Dictionary<XL.Worksheet, Worksheet> sheets = new Dictionary<XL.Worksheet, Worksheet>();
        public Ribbon.RibbonFactory GetRibbonFactory() => ribbons;
        public Worksheet GetVstoObject(XL.Worksheet sheet)
        {
            if (!sheets.TryGetValue(sheet, out var w)) sheets[sheet] = w = new Worksheet(sheet);
            return w;
        }
    }

    public class Worksheet
    {
        internal Worksheet(XL.Worksheet s) { InnerObject = s; Controls = new ControlCollection(s); }
        public XL.Worksheet InnerObject { get; }
        public ControlCollection Controls { get; }
    }

    // The list objects made on a sheet; a second one with the same name throws, as in VSTO.
    public class ControlCollection : List<ListObject>
    {
        readonly XL.Worksheet sheet;
        internal ControlCollection(XL.Worksheet s) { sheet = s; }
        public ListObject this[string name] => this.FirstOrDefault(l => l.Name == name);
        public ListObject AddListObject(XL.Range range, string name)
        {
            if (this[name] != null) throw new ArgumentException("A control with the name '" + name + "' already exists.");
            var l = new ListObject { Name = name, Range = range }; Add(l); return l;
        }
    }

    public class ListObject
    {
        public string Name { get; set; }
        public XL.Range Range { get; set; }
        /// <summary>
        /// Only stored: nothing in this stub binds data to a list object. In VSTO this setting
        /// decides whether bound column names become the header row.
        /// </summary>
        public bool AutoSetDataBoundColumnHeaders { get; set; }
    }
}
