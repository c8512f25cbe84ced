// Stand-in for the framework: a check list of a scheduler's resources; an item is checked while its resource is visible.
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraScheduler.UI
{
    public class ResourceCheckedListBoxItem
    {
        internal ResourceCheckedListBoxItem(Resource resource) { Resource = resource; }
        public Resource Resource { get; }
        public override string ToString() => Resource.Caption;
    }

    public class ResourcesCheckedListBoxControl : CheckedListBoxControl
    {
        SchedulerControl schedulerControl;

        public ResourcesCheckedListBoxControl()
        {
            Items.ItemStateChanged += (s, e) => { if (s is CheckedListBoxItem i && i.Value is ResourceCheckedListBoxItem item) item.Resource.Visible = i.CheckState == CheckState.Checked; };
        }

        public SchedulerControl SchedulerControl
        {
            get => schedulerControl;
            set
            {
                if (schedulerControl != null) schedulerControl.Storage.ResourcesChanged -= StorageChanged;
                schedulerControl = value;
                if (value != null) value.Storage.ResourcesChanged += StorageChanged;
                if (IsHandleCreated) LoadItems();
            }
        }

        /// <summary>The items are loaded once the list is shown.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            LoadItems();
        }

        void StorageChanged(object sender, EventArgs e) => LoadItems();

        /// <summary>One item per resource, checked as the resource is visible.</summary>
        void LoadItems()
        {
            foreach (var item in Items.Select(i => i.Value).OfType<ResourceCheckedListBoxItem>()) item.Resource.VisibleChanged -= ResourceVisibleChanged;
            var resources = schedulerControl?.Storage.Resources.Items ?? new System.Collections.Generic.List<Resource>();
            foreach (var resource in resources) resource.VisibleChanged += ResourceVisibleChanged;
            Items.Load(resources.Select(r => new CheckedListBoxItem(new ResourceCheckedListBoxItem(r), r.Visible ? CheckState.Checked : CheckState.Unchecked)));
        }

        void ResourceVisibleChanged(object sender, EventArgs e)
        {
            var resource = (Resource)sender;
            var item = Items.FirstOrDefault(i => (i.Value as ResourceCheckedListBoxItem)?.Resource == resource);
            if (item != null) item.CheckState = resource.Visible ? CheckState.Checked : CheckState.Unchecked;
        }
    }
}
