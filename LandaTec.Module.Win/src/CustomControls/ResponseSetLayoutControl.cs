/*
 * Builds a dynamic form for a ResponseSet inside a LayoutControl. It adds one layout item per
 * Response in Order, plus a hidden-caption comment item for responses that allow comments, and
 * adds indent groups, caption labels, red frames and custom check images for required fields.
 * BindData must run first: it stores the set, object space and application, builds the items, then
 * restores a saved layout for Layout-style field sets. Once the control has loaded, each editor
 * value change runs ProcessShortcuts, which recomputes the responses' visibility flags and
 * reapplies them through layoutDictionary. Closing the customization form writes the layout XML to
 * both the ResponseSet and its FieldSet.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.Xpo;
using LandaTec.Module.Interfaces;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Models.FieldSets.FieldTypes;
using LandaTec.Module.Models.ResponseSets;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Editors;
using MilaRix.Utils;
using MilaRix.Win.Utils;
using DevExpress.ExpressApp.Security;
using LandaTec.Module.Win.Utils;

namespace LandaTec.Module.Win.CustomControls
{
    public partial class ResponseSetLayoutControl : XtraUserControl, IFieldSetControl
    {
        /// <summary>
        /// Static, so a change applies to every instance; it colours the check images of required
        /// check boxes.
        /// </summary>
        private static Color _RequiredFieldColor = Color.Red;

        public static Color RequiredFieldColor
        {
            get { return _RequiredFieldColor; }
            set { _RequiredFieldColor = value; }
        }

        /// <summary>
        /// Maps each FieldDetails to all of its layout items, that is the answer item and an
        /// optional comment item, so a visibility change reaches both.
        /// </summary>
        private Dictionary<FieldDetails, List<LayoutControlItem>> layoutDictionary = new Dictionary<FieldDetails, List<LayoutControlItem>>();
        XafApplication Application;
        IObjectSpace objectSpace;
        ResponseSet responseSet;

        public ResponseSetLayoutControl()
        {
            InitializeComponent();
            // Layout persistence goes through SaveCustomizations and LoadCustomizations instead of
            // the customization form's own load and save buttons.
            layoutControl1.OptionsCustomizationForm.ShowLoadButton = false;
            layoutControl1.OptionsCustomizationForm.ShowSaveButton = false;

            layoutControl1.Root.GroupBordersVisible = false;

            layoutControl1.OptionsItemText.AlignControlsWithHiddenText = true;
            layoutControl1.OptionsItemText.TextAlignMode = DevExpress.XtraLayout.TextAlignMode.AlignInLayoutControl;
            layoutControl1.Root.Name = "Root";
            layoutControl1.Root.DefaultLayoutType = DevExpress.XtraLayout.Utils.LayoutType.Vertical;
            layoutControl1.OptionsView.AllowItemSkinning = false;
            layoutControl1.OptionsView.EnableIndentsInGroupsWithoutBorders = true;
            this.layoutControl1.AutoScroll = true;
            // Focusing either this control or the inner layout moves focus to the first focusable
            // item.
            layoutControl1.GotFocus += new EventHandler(ResponseSetLayoutControl_GotFocus);

            layoutControl1.OptionsView.EnableTransparentBackColor = false;

            BorderStyle = BorderStyle.FixedSingle;

            layoutControl1.OptionsView.EnableTransparentBackColor = true;

            GotFocus += new EventHandler(ResponseSetLayoutControl_GotFocus);

        }

        void ResponseSetLayoutControl_GotFocus(object sender, EventArgs e)
        {
            layoutControl1.FocusHelper.FocusFirst();
        }

        public void BindData(ResponseSet responseset, IObjectSpace space, XafApplication application)
        {
            responseSet = responseset;
            Application = application;
            objectSpace = space;
            CreateItemControls();
            LoadCustomizations();
            // Saving happens when the user closes the customization form.
            layoutControl1.HideCustomization += new EventHandler(layoutControl1_HideCustomization);

        }

        void layoutControl1_HideCustomization(object sender, EventArgs e)
        {
            SaveCustomizations();
        }

        public ResponseSet ResponseSet
        {
            get { return responseSet; }
        }

        private void CreateItemControls()
        {
            // Without Write permission on ResponseSet, the whole layout is disabled, which makes
            // the form read-only.
            if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(new ClientPermissionRequest(typeof(ResponseSet), null, null, "Write")))
            {
                layoutControl1.Enabled = false;
            }
            else
            {
                layoutControl1.Enabled = true;
            }

            // The dictionary is cleared together with the layout items so it never refers to items
            // from an earlier build.
            layoutDictionary.Clear();

            layoutControl1.BeginUpdate();
            layoutControl1.Clear();

            // The Response collection is sorted by Order ascending before it is copied, so items
            // are added top to bottom in that order.
            ResponseSet.Response.Sorting.Add(new DevExpress.Xpo.SortProperty("Order", DevExpress.Xpo.DB.SortingDirection.Ascending));

            List<Response> responses = new List<Response>();
            foreach (Response r in ResponseSet.Response)
            {
                responses.Add(r);
            }

            for (int i = 0; i < responses.Count; i++)
            {
                AddItemToControl(responses[i], Application, objectSpace);
                if (responses[i].AllowComments)
                {
                    // The comment item's caption gets the Comment member caption appended, for
                    // example "Name Comment", but that caption is hidden because TextVisible is
                    // false.
                    LayoutControlItem comment = AddItemToControl(responses[i], "Comment", Application, objectSpace);
                    comment.Text += string.Format(" {0}", DevExpress.ExpressApp.Utils.CaptionHelper.GetMemberCaption(typeof(Response), "Comment"));
                    comment.TextVisible = false;
                }
            }

            layoutControl1.EndUpdate();
        }

        private DevExpress.XtraLayout.LayoutControlItem AddItemToControl(Response response, DevExpress.ExpressApp.XafApplication application, DevExpress.ExpressApp.IObjectSpace objectSpace)
        {
            ViewItem viewItem = ResponseControlFactory.GenerateControl(response, Application, objectSpace);
            return AddItemToControl(response, viewItem, application, objectSpace);
        }

        private DevExpress.XtraLayout.LayoutControlItem AddItemToControl(Response response, string propertyname, DevExpress.ExpressApp.XafApplication application, DevExpress.ExpressApp.IObjectSpace objectSpace)
        {
            // Builds an editor bound to the named property of the response instead of the
            // field-type editor used for the answer.
            ViewItem viewItem = ControlFactory.GenerateControl(response, propertyname, Application, objectSpace);
            LayoutControlItem item = AddItemToControl(response, viewItem, Application, objectSpace);
            // The field's answer item already has the FieldDetails Oid as its name, so a saved layout
            // tells this item apart by the property's name.
            item.Name += "_" + propertyname;
            // The control name is reset to match the renamed item, giving for example
            // "Control_<oid>_Comment".
            item.Control.Name = "Control_" + item.Name;
            return item;
        }


        private DevExpress.XtraLayout.LayoutControlItem AddItemToControl(Response response, ViewItem control, DevExpress.ExpressApp.XafApplication Application, DevExpress.ExpressApp.IObjectSpace objectSpace)
        {
            // Each indented item gets its own borderless group without a caption, padded on the
            // left by 20 pixels per indent level; Indent 2 gives 40 pixels.
            LayoutControlGroup indentAdded = null;

            //Setting indentation
            if (response.FieldDetails.Indent > 0)
            {
                indentAdded = layoutControl1.Root.AddGroup();
                indentAdded.TextVisible = false;
                indentAdded.GroupBordersVisible = false;
                indentAdded.Padding = new DevExpress.XtraLayout.Utils.Padding(20 * response.FieldDetails.Indent, 0, 0, 0);
            }

            LayoutControlItem item = indentAdded == null ? layoutControl1.Root.AddItem() : indentAdded.AddItem();

            // Items are named by the FieldDetails Oid, so a restored layout maps its entries back
            // onto the same fields.
            item.Name = response.FieldDetails.Oid.ToString();
            item.Text = response.FieldText;

            item.Control = control.Control as Control;
            item.Tag = response;
            // ResponseSetLayoutControl_EditValueChanging reads the Response from the control's
            // Tag.
            item.Control.Tag = response;
            item.AllowHtmlStringInCaption = true;

            // A caption field shows its text through the control itself, so the item's own label
            // is hidden and takes no space; the bold branch expects the control to be a
            // LabelControl.
            if (response.FieldDetails.Field is FieldCaption)
            {
                item.Control.Text = response.FieldText;
                item.TextVisible = false;
                item.TextSize = Size.Empty;
                item.TextLocation = DevExpress.Utils.Locations.Left;
                if ((response.FieldDetails.Field as FieldCaption).Bold)
                {
                    (item.Control as LabelControl).Font = new Font((item.Control as LabelControl).Font, FontStyle.Bold);
                }
            }

            if (response.FieldDetails.Required)
            {
                // Required fields get the red frame drawn by Control_Paint.
                item.Control.Paint += new PaintEventHandler(Control_Paint);
            }

            // A second item for the same field, such as the comment item, is appended to the
            // existing list.
            if (!layoutDictionary.ContainsKey(response.FieldDetails))
            {
                layoutDictionary.Add(response.FieldDetails, new List<LayoutControlItem>());
            }

            layoutDictionary[response.FieldDetails].Add(item);

            // Applies the stored visibility straight away, before any shortcut processing.
            SetLayoutItemVisibility(response, item);

            // A check box shows the caption next to its box, so the item label is hidden to avoid
            // showing it twice.
            if (item.Control is CheckEdit)
            {
                (item.Control as CheckEdit).Text = item.Text;
                item.TextVisible = false;

                if (response.FieldDetails.Required)
                {
                    CheckEdit checkEdit = item.Control as CheckEdit;

                    // Required check boxes use three 12x12 images: index 0 for checked and index 1
                    // for unchecked, both in RequiredFieldColor, and index 2 in gray for the
                    // grayed state.
                    checkEdit.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;

                    DevExpress.Utils.ImageCollection col = new DevExpress.Utils.ImageCollection();
                    col.ImageSize = new Size(12, 12);
                    col.AddImage(CheckImageHelper.CreateCheckImage(true, RequiredFieldColor));
                    col.AddImage(CheckImageHelper.CreateCheckImage(false, RequiredFieldColor));
                    col.AddImage(CheckImageHelper.CreateCheckImage(false, System.Drawing.Color.Gray));
                    checkEdit.Properties.Images = col;

                    (item.Control as CheckEdit).Properties.ImageIndexChecked = 0;
                    (item.Control as CheckEdit).Properties.ImageIndexUnchecked = 1;
                    (item.Control as CheckEdit).Properties.ImageIndexGrayed = 2;
                }
            }

            // A field whose Oid is the empty Guid gets a new random name, so such items do not
            // share one name.
            if (item.Name == Guid.Empty.ToString())
            {
                item.Name = Guid.NewGuid().ToString();
            }

            item.Control.Name = "Control_" + item.Name;

            return item;
        }


        /// <summary>
        /// Frames the client area with a one-pixel red rectangle, and subtracts 1 from width and
        /// height so the right and bottom edges fall inside. The type test is exact, so subclasses
        /// of BooleanEdit are still framed.
        /// </summary>
        void Control_Paint(object sender, PaintEventArgs e)
        {
            if (sender.GetType() != typeof(BooleanEdit))
            {
                e.Graphics.DrawRectangle(Pens.Red, new Rectangle(0, 0, ((Control)sender).ClientRectangle.Width - 1, ((Control)sender).ClientRectangle.Height - 1));
            }
        }

        /// <summary>
        /// Handlers are attached once, at load, to every BaseEdit control held in layoutDictionary
        /// at that moment.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            foreach (List<LayoutControlItem> linkedItems in layoutDictionary.Values)
            {
                foreach (LayoutControlItem item in linkedItems)
                {
                    if (item.Control is BaseEdit)
                    {
                        (item.Control as BaseEdit).EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(ResponseSetLayoutControl_EditValueChanging);
                    }
                }
            }

        }

        /// <summary>
        /// In Flow style the item is shown or removed from the layout; in any other style it keeps
        /// its place and only the control's Enabled state follows the response's Visible value cast
        /// to bool.
        /// </summary>
        private void SetLayoutItemVisibility(Response r, LayoutControlItem item)
        {
            // Items without a control are left unchanged.
            if (item.Control == null) return;

            //if slotted set layouts were becoming visble as shortcuts visible
            if (ResponseSet.FieldSet.FieldSetStyle == FieldSetStyle.Flow)
            {
                item.Visibility = (bool)r.Visible == true ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }
            else
            {
                item.Control.Enabled = (bool)r.Visible == true;

                //For slotted fieldsets have the visibilities of the stored layout over ride the slotted and shortcut layout
            }
        }



        void ResponseSetLayoutControl_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            // Uses the pending value from the changing event, so shortcuts react before the new
            // value is committed to the editor.
            ProcessShortcuts((sender as BaseEdit).Tag as Response, e.NewValue);
        }


        /// <summary>
        /// Run this after we have created the dynamic form. As it goes through each of the shortcuts and identifies which ones it is susposed to be visible.
        /// This will override what is stored in the db.
        /// </summary>
        private void ProcessShortcuts(Response response, object value)
        {
            // First pass: clears, on every response in the set, the visibility flag keyed by the
            // edited field's Oid string, saves it and refreshes its items. Every response's
            // FieldDetails must have an entry in layoutDictionary, or the lookup throws.
            using (XPCollection<Response> col = new XPCollection<Response>(response.Session, response.ResponseSet.Response))
            {
                foreach (Response r in col)
                {
                    r.Visible[response.FieldDetails.Oid.ToString()] = false;
                    r.Save();
                    foreach (LayoutControlItem item in layoutDictionary[r.FieldDetails])
                    {
                        SetLayoutItemVisibility(r, item);
                    }
                }
            }

            // Loads the shortcuts defined for the edited field within its own FieldSet.
            using (XPCollection<Models.FieldShortcuts.FieldShortcut> shortcuts = new XPCollection<Models.FieldShortcuts.FieldShortcut>(response.Session, new GroupOperator(GroupOperatorType.And, new BinaryOperator("FieldDetails", response.FieldDetails), new BinaryOperator("FieldSet", response.FieldDetails.FieldSet))))
            {


                foreach (Models.FieldShortcuts.FieldShortcut s in shortcuts)
                {
                    // The match is an exact string comparison with Convert.ToString of the new
                    // value; a checked box gives "True" and a null value gives an empty string.
                    if (s.FieldResponseValue == Convert.ToString(value))
                    {
                        // Second pass: each target field of a matching shortcut gets its flag for
                        // this key set back to true on the first response holding that field. The
                        // flag is then saved and the response's items refreshed; the break skips
                        // any other response with the same field.
                        foreach (Models.FieldSets.FieldDetails detail in s.FieldDetailShortcuts)
                        {
                            foreach (Response re in response.ResponseSet.Response)
                            {

                                if (re.FieldDetails == detail)
                                {
                                    re.Visible[response.FieldDetails.Oid.ToString()] = true;
                                    re.Save();
                                    foreach (LayoutControlItem item in layoutDictionary[re.FieldDetails])
                                    {
                                        SetLayoutItemVisibility(re, item);
                                    }
                                    break;
                                }



                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only for Layout-style field sets; Flow-style sets derive their arrangement from
        /// shortcuts instead.
        /// </summary>
        private void SaveCustomizations()
        {
            //only save the layout for slot layouting. Doesn't make sense for shortcut layouting
            if (ResponseSet.FieldSet.FieldSetStyle == FieldSetStyle.Layout)
            {
                using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                {
                    layoutControl1.SaveLayoutToStream(memoryStream);
                    // Rewinds the stream, because SaveLayoutToStream leaves the position at the
                    // end and the XML load would then read nothing.
                    memoryStream.Seek(0, System.IO.SeekOrigin.Begin);

                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.Load(memoryStream);

                    // The same XML goes to the set and to its FieldSet; only ResponseSet.Save is
                    // called here.
                    ResponseSet.Layout = doc.InnerXml;
                    ResponseSet.FieldSet.Layout = doc.InnerXml; //save a persistent copy of the layout so that it can be used every ne time. Response sets are created on demand.

                    ResponseSet.Save();
                }
            }
        }

        private void LoadCustomizations()
        {
            // A null Layout skips the restore, and the items keep the order from
            // CreateItemControls.
            if (ResponseSet.Layout != null)
            {
                if (ResponseSet.FieldSet.FieldSetStyle == FieldSetStyle.Layout)
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        // The stored string is written out as UTF-8 bytes and the stream rewound
                        // before the layout control reads it back.
                        byte[] buffer = Encoding.UTF8.GetBytes(ResponseSet.Layout);
                        memoryStream.Write(buffer, 0, buffer.Length);
                        memoryStream.Seek(0, SeekOrigin.Begin);
                        layoutControl1.RestoreLayoutFromStream(memoryStream);
                    }
                }
            }

            // Re-enables HTML captions on every LayoutControlItem after any restore, matching the
            // setting made in AddItemToControl.
            foreach (BaseLayoutItem item in layoutControl1.Items)
            {
                if (item is LayoutControlItem)
                    (item as LayoutControlItem).AllowHtmlStringInCaption = true;
            }

        }

    }
}
