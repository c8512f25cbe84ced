/*
 * Exercises the Windows Forms side of the questionnaire module through a ProgramApplication: field
 * set lists and nested lists, the answer sheet editor, single answer editors, shortcut editing and
 * the field and field set wizards. Static helpers build what the tests need. Sheet and AnswerForm
 * fill a response set for a new TestForm through ResponseSetGenerator. AnswerForm also hosts a
 * ResponseSetPropertyEditor in a real Form and returns its layout items. DropDown adds a drop-down
 * field, and Nested opens a field set's nested list in a window. Most tests change a control's
 * value or run an action, then check the business objects, often re-read through a fresh object
 * space to prove they were stored.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.XtraEditors;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Models.FieldSets.FieldTypes;
using LandaTec.Module.Models.ResponseSets;
using LandaTec.Module.Models.ResponseSets.ResponseTypes;
using LandaTec.Module.Utils;
using LandaTec.Module.Win;
using LandaTec.Module.Win.CustomControls;
using LandaTec.Module.Win.Editors;
using MilaRix.Win.Utils;
using OmegaWizard.Win.ViewControllers;
using Xunit;
using ListView = DevExpress.ExpressApp.ListView;
using View = DevExpress.ExpressApp.View;
using static Tests.LandaTecJobs.LandaTecTests;

namespace Tests.LandaTecWinJobs
{
    public class LandaTecWinTests
    {
        /// <summary>The answer sheet of a new form for the "Intake" field set.</summary>
        static ResponseSet Sheet(XafApplication app, IObjectSpace os)
        {
            // The field set and the form share one object space, so the responses the generator
            // makes belong to the same unit of work, and nothing here is committed.
            var set = CreateFieldSet(os);
            // PopulateResponseSet fills this ref argument; the tests index its Response list, so
            // starting from null relies on the generator creating the set.
            ResponseSet responses = null;
            ResponseSetGenerator.PopulateResponseSet(os.CreateObject<Tests.LandaTecJobs.TestForm>(), set, ref responses);
            return responses;
        }

        /// <summary>A field set's nested list of the given member, in a window over the field set's detail view.</summary>
        static Window Nested(XafApplication app, FieldSet set, string member, out DetailView owner)
        {
            // A separate object space keeps the nested list's edits apart from the caller's until
            // that space is committed.
            var os = app.CreateObjectSpace();
            // GetObject brings the field set into the new space; callers commit the set before
            // calling so it can be loaded there.
            owner = app.CreateDetailView(os, os.GetObject(set));
            // The collection source binds the list to the named collection member of the detail
            // view's current object, so adding or removing in the list changes that field set's
            // collection; member must name a FieldSet collection such as FieldDetails or
            // AllFieldDetails.
            var source = new PropertyCollectionSource(os, typeof(FieldSet), owner.CurrentObject, XafTypesInfo.Instance.FindTypeInfo(typeof(FieldSet)).FindMember(member));
            // The id follows the FieldSet_<member>_ListView pattern, and false is the isRoot
            // argument, making this a nested list.
            var list = app.CreateListView("FieldSet_" + member + "_ListView", source, false);
            var window = Show(app, list);
            // Controls are created after the window exists, so the tests' SetSelection and action
            // calls work on a built list.
            list.CreateControls();
            return window;
        }

        // The module brings the questionnaire module and its absent Windows modules.
        [Fact]
        public void ModuleBringsItsRequiredModules()
        {
            var app = new ProgramApplication();
            // Each type must appear among the loaded modules with an exact type match; a subclass
            // of a listed module would not count.
            foreach (var type in new[] { typeof(LandaTecWindowsFormsModule), typeof(LandaTec.Module.LandaTecModule), typeof(MelvoRio.Win.MelvoRioWin),
                typeof(GalmeRen.Module.GalmeRenModule), typeof(GalmeRen.Module.Win.GalmeRenWindowsFormsModule), typeof(OmegaWizard.Win.OmegaWizardWin) })
                Assert.Contains(app.Modules, m => m.GetType() == type);
            // FieldSet has to be among the navigation types for the field set list to be reachable
            // from navigation.
            Assert.Contains(typeof(FieldSet), app.NavigationTypes);
        }

        // After Refresh the field set list still opens its selected field set.
        [Fact]
        public void FieldSetListOpensItsFieldSetAfterRefresh()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            CreateFieldSet(os);
            // The field set is committed so the list, opened over a different object space, loads
            // it.
            os.CommitChanges();
            var list = app.CreateListView(app.CreateObjectSpace(), typeof(FieldSet), true);
            // The list is shown through the main-window helper of another test class, which gives
            // a window with its controllers active.
            var window = Tests.LorveRelJobs.Queries.ShowInMain(app, list);
            // FindForm reaches the window's host form; the using block disposes it when the test
            // ends.
            using (var form = ((Control)list.Control).FindForm())
            {
                form.Show();
                // Refresh reloads the list's objects; ProcessCurrentObject then opens the current
                // row, after which the window's view is the field set's detail view that the
                // assertion reads.
                window.GetController<RefreshController>().RefreshAction.DoExecute();
                window.GetController<ListViewProcessCurrentObjectController>().ProcessCurrentObjectAction.DoExecute();
                Assert.Equal("Intake", ((FieldSet)window.View.CurrentObject).Name);
            }
        }

        // A comment is an "Add comments" label with the chevrons image that opens a memo writing the comment.
        [Fact]
        public void CommentEditorWritesTheComment()
        {
            var app = new ProgramApplication();
            var os = app.CreateObjectSpace();
            // Only the first answer's comment is used here.
            var response = Sheet(app, os).Response[0];
            // ControlFactory builds the property editor for the response's Comment member; the
            // cast fails if the factory picks another editor type.
            var editor = (CommentsPropertyEditor)ControlFactory.GenerateControl(response, "Comment", app, os);
            // The comment control's child controls are found by their names lblAddComments and
            // memoComment.
            var control = (ResponseCommentControl)editor.Control;
            // Only that the label carries an image is checked, not which image it is.
            Assert.NotNull(((LabelControl)control.Controls["lblAddComments"]).Appearance.Image);
            ((MemoEdit)control.Controls["memoComment"]).Text = "called back";
            Assert.Equal("called back", response.Comment);
        }

        /// <summary>The answer form of a new form for the field set, shown in the host: its items.</summary>
        static System.Collections.Generic.List<DevExpress.XtraLayout.LayoutControlItem> AnswerForm(XafApplication app, IObjectSpace os, FieldSet set, Form host)
        {
            // A fresh TestForm owns the answers, and the generator makes one response for each
            // field detail of the set.
            var form = os.CreateObject<Tests.LandaTecJobs.TestForm>();
            ResponseSet responses = null;
            ResponseSetGenerator.PopulateResponseSet(form, set, ref responses);
            // The form holds the responses before its view exists, because the editor reaches them
            // through its Responses member.
            form.Responses = responses;
            // The returned class node is not used; the call only touches the application model for
            // TestForm before a detail view of it is made.
            app.Model.BOModel.GetClass(typeof(Tests.LandaTecJobs.TestForm));
            var view = app.CreateDetailView(os, form);
            // A member view item named Responses is added to the view model by hand and pointed at
            // the Responses property, giving the editor its model.
            var model = view.Model.AddNode<DevExpress.ExpressApp.Model.IModelMemberViewItem>("Responses");
            model.PropertyName = "Responses";
            // The editor is built directly, added to the view and set up with the object space and
            // application before CreateControl, so the control is created with both already in
            // place.
            var editor = new ResponseSetPropertyEditor(typeof(Tests.LandaTecJobs.TestForm), model);
            view.AddItem(editor);
            editor.Setup(os, app);
            editor.CreateControl();
            ((Control)editor.Control).Dock = DockStyle.Fill;
            host.Controls.Add(editor.Control);
            // Showing the host creates the window handles, so value changes in child controls
            // raise their events.
            host.Show();
            // The editor's first child is the LayoutControl; only its LayoutControlItems are
            // returned, in the layout's item order, so groups and other items are skipped.
            return ((DevExpress.XtraLayout.LayoutControl)editor.Control.Controls[0]).Items.OfType<DevExpress.XtraLayout.LayoutControlItem>().ToList();
        }

        /// <summary>A drop-down field of the set with the given options, the first of them scored 1.</summary>
        static FieldDetails DropDown(IObjectSpace os, FieldSet set, string text, params string[] options)
        {
            var list = os.CreateObject<FieldDropDown>();
            list.Text = text;
            foreach (var name in options)
            {
                var option = os.CreateObject<FieldDropDownResponseOption>();
                option.Name = name;
                // The score is chosen by name, so for Yes and No, Yes scores 1 and No 0, and an
                // option repeating the first name would also score 1.
                option.Score = name == options[0] ? 1 : 0;
                list.Options.Add(option);
            }
            var details = os.CreateObject<FieldDetails>();
            // Setting FieldSet attaches the details to the set, so a later AnswerForm picks up the
            // field; nothing is committed.
            details.Field = list;
            details.FieldSet = set;
            return details;
        }

        // The answer sheet editor shows one captioned editor per answer; typing a number or picking an option
        // that has a shortcut shows the fields it names.
        [Fact]
        public void AnswerSheetEditorFollowsShortcuts()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var set = CreateFieldSet(os);
            DropDown(os, set, "Safe at home?", "Yes", "No");
            // One shortcut ties the answer 12 on Income to the Seen on field, the other ties the
            // answer No on the drop-down to the Name field.
            CreateShortcut(os, set, "Income", "12", "Seen on");
            CreateShortcut(os, set, "Safe at home?", "No", "Name");
            // Both target fields start hidden, so only a matching answer can show them.
            foreach (var details in set.FieldDetails.Where(d => d.Field.Text == "Seen on" || d.Field.Text == "Name")) details.VisibleByDefault = false;
            using (var host = new Form())
            {
                var items = AnswerForm(app, os, set, host);
                // Items follow field order: the three fields of the shared set, then the drop-down
                // added last.
                Assert.Equal(new[] { "Name", "Income", "Seen on", "Safe at home?" }, items.Select(i => i.Text));
                var seen = items.Single(i => i.Text == "Seen on");
                Assert.Equal(DevExpress.XtraLayout.Utils.LayoutVisibility.Never, seen.Visibility);
                // Income's item holds a plain WinForms TextBox; typing 12 matches the shortcut, so
                // Seen on turns from Never to Always and its response is marked Visible.
                items.Single(i => i.Text == "Income").Control.Controls.OfType<TextBox>().Single().Text = "12";
                Assert.Equal(DevExpress.XtraLayout.Utils.LayoutVisibility.Always, seen.Visibility);
                // Each layout item's Tag carries the Response it edits.
                Assert.True((bool)((Response)seen.Tag).Visible);
                var name = items.Single(i => i.Text == "Name");
                // Answering Income leaves Name hidden: each shortcut shows only the field it
                // names.
                Assert.Equal(DevExpress.XtraLayout.Utils.LayoutVisibility.Never, name.Visibility);
                var safe = items.Single(i => i.Text == "Safe at home?").Control.Controls.OfType<ComboBox>().Single();
                // The index is found by the option's text; changing SelectedIndex raises the
                // selection change that applies the No shortcut.
                safe.SelectedIndex = safe.Items.Cast<object>().ToList().FindIndex(o => o.ToString() == "No");
                Assert.Equal(DevExpress.XtraLayout.Utils.LayoutVisibility.Always, name.Visibility);
            }
        }

        // Each drop-down question offers only its own options.
        [Fact]
        public void DropDownOffersItsOwnOptions()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var set = os.CreateObject<FieldSet>();
            set.Name = "Exit";
            DropDown(os, set, "Safe at home?", "Yes", "No");
            DropDown(os, set, "Housing", "Own", "Rented", "Shelter");
            using (var host = new Form())
            {
                var items = AnswerForm(app, os, set, host);
                // Offered joins a combo's items with commas; the leading comma in the expected
                // text comes from an empty first item ahead of the options, so Yes and No give
                // ",Yes,No".
                string Offered(string text) => string.Join(",", items.Single(i => i.Text == text).Control.Controls.OfType<ComboBox>().Single().Items.Cast<object>());
                // Each combo lists only its own field's options in the order they were added, so
                // the options of one drop-down do not appear in the other.
                Assert.Equal(",Yes,No", Offered("Safe at home?"));
                Assert.Equal(",Own,Rented,Shelter", Offered("Housing"));
            }
        }

        // An answer's editor formats numbers with the field's format and takes a drop-down answer from its stored text.
        [Fact]
        public void AnswerEditorFollowsTheFieldKind()
        {
            var app = new ProgramApplication();
            var os = app.CreateObjectSpace();
            var responses = Sheet(app, os);
            // The second answer of the sheet is expected to be the decimal one.
            var income = (ResponseDecimal)responses.Response[1];
            income.AnswerValue = 1234.5m;
            // This is the Win utility ResponseControlFactory, not the ControlFactory used for
            // comments; for a decimal answer its control is a TextEdit.
            var edit = (TextEdit)LandaTec.Module.Win.Utils.ResponseControlFactory.GenerateControl(income, app, os).Control;
            // N2 is the .NET numeric format with two decimals, so 1234.5 shows as 1,234.50 under
            // an English culture.
            Assert.Equal("N2", edit.Properties.Mask.EditMask);
            // The string 99 set as EditValue is converted and stored on the response as the
            // decimal 99.
            edit.EditValue = "99";
            Assert.Equal(99m, income.AnswerValue);

            // A drop-down with a single option named Yes - partly, scored 3.
            var list = os.CreateObject<FieldDropDown>();
            list.Text = "Often?";
            var option = os.CreateObject<FieldDropDownResponseOption>();
            option.Name = "Yes - partly";
            option.Score = 3;
            list.Options.Add(option);
            var details = os.CreateObject<FieldDetails>();
            details.Field = list;
            os.CommitChanges();
            var choice = (ResponseDropDown)ResponseSetGenerator.CreateResponse(details);
            choice.FieldDetails = details;
            // The stored text is only Yes; generating the control resolves it to the option named
            // Yes - partly, and AnswerValue and Score then follow that option.
            choice.Answer = "Yes";
            LandaTec.Module.Win.Utils.ResponseControlFactory.GenerateControl(choice, app, os);
            Assert.Same(option, choice.AnswerValue);
            Assert.Equal(3, choice.Score);
            // With no option matching Maybe, the stored text is left in Answer rather than
            // cleared.
            choice.AnswerValue = null;
            choice.Answer = "Maybe";
            LandaTec.Module.Win.Utils.ResponseControlFactory.GenerateControl(choice, app, os);
            Assert.Equal("Maybe", choice.Answer);
        }

        // On the answer form a caption is a label showing its text, a yes/no answer a check box and a
        // Likert answer a track bar, each with room to be seen and answered.
        [Fact]
        public void AnswerFormShowsCaptionYesNoAndLikert()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var set = os.CreateObject<FieldSet>();
            set.Name = "Exit";
            foreach (var field in new Field[] { os.CreateObject<FieldCaption>(), os.CreateObject<FieldBoolean>(), os.CreateObject<FieldLikert>() })
            {
                // Each field's text is its class name, so the items can be told apart.
                field.Text = field.GetType().Name;
                var details = os.CreateObject<FieldDetails>();
                details.Field = field;
                details.FieldSet = set;
            }
            // A fixed size gives the layout room, so the size checks measure real layout and not a
            // collapsed form.
            using (var host = new Form { Width = 600, Height = 400 })
            {
                var items = AnswerForm(app, os, set, host);
                // DoEvents runs pending layout and paint messages so the control sizes are final
                // before they are measured.
                Application.DoEvents();
                // Every item's control must be at least 16 pixels high and 50 wide; the item's
                // text is the failure message.
                Assert.All(items, i => Assert.True(i.Control.Height >= 16 && i.Control.Width >= 50, i.Text));
                // Items come in field order: caption, yes/no, then Likert.
                var label = Assert.IsType<LabelControl>(items[0].Control);
                Assert.Equal("FieldCaption", label.Text);
                // PreferredHeight is the height the label needs for its text, so a smaller height
                // would clip the caption.
                Assert.True(label.Height >= label.PreferredHeight, "the caption's line fits");
                // Ticking the check box writes true to the ResponseBoolean, and moving the track
                // bar to 3 writes 3 to the ResponseLikert.
                items[1].Control.Controls.OfType<CheckBox>().Single().Checked = true;
                Assert.True(((ResponseBoolean)items[1].Tag).AnswerValue);
                items[2].Control.Controls.OfType<TrackBar>().Single().Value = 3;
                Assert.Equal(3, ((ResponseLikert)items[2].Tag).AnswerValue);
            }
        }

        // A slot layout saved on the answer form comes back on the next form, a comment apart from its answer.
        [Fact]
        public void SavedLayoutKeepsACommentApartFromItsAnswer()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var set = CreateFieldSet(os);
            set.FieldSetStyle = FieldSetStyle.Layout;
            // Allowing comments on Name adds a second item, the comment control, whose text also
            // starts with Name.
            set.FieldDetails.Single(d => d.Field.Text == "Name").AllowComments = true;
            using (var host = new Form())
            using (var next = new Form())
            {
                // On the first form only the comment item is hidden.
                AnswerForm(app, os, set, host).Single(i => i.Control is ResponseCommentControl).Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                ((DevExpress.XtraLayout.LayoutControl)host.Controls[0].Controls[0]).HideCustomizationForm();
                var name = AnswerForm(app, os, set, next).Where(i => i.Text.StartsWith("Name")).ToList();
                // The answer item comes first and stays Always while the comment item is Never, so
                // hiding the comment did not hide its answer.
                Assert.Equal(new[] { DevExpress.XtraLayout.Utils.LayoutVisibility.Always, DevExpress.XtraLayout.Utils.LayoutVisibility.Never }, name.Select(i => i.Visibility).ToArray());
            }
        }

        // A stored Likert answer shows on the track bar when its answer is opened again.
        [Fact]
        public void LikertAnswerIsReadBack()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var details = os.CreateObject<FieldDetails>();
            details.Field = os.CreateObject<FieldLikert>();
            details.Field.Text = "Mood";
            var likert = (ResponseLikert)ResponseSetGenerator.CreateResponse(details);
            likert.FieldDetails = details;
            likert.AnswerValue = 3;
            // After the commit the response is loaded into a fresh object space, so the track bar
            // shows the stored value and not the in-memory one.
            os.CommitChanges();
            var again = app.CreateObjectSpace();
            var item = LandaTec.Module.Win.Utils.ResponseControlFactory.GenerateControl(again.GetObject(likert), app, again);
            // Here the factory's control is itself a TrackBarControl, whereas on the answer form a
            // TrackBar is found among an item's children.
            Assert.Equal(3, ((TrackBarControl)item.Control).Value);
        }

        // A record with additional info gets its answer sheet and one editor per field of its additional-info field set.
        [Fact]
        public void AdditionalInfoGetsItsFieldsEditors()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var row = os.CreateObject<AdditionalInfoFieldSet>();
            // AttachedTo names the type that gets the extra fields, and FieldSet supplies them.
            row.AttachedTo = typeof(Tests.LandaTecJobs.TestForm);
            row.FieldSet = CreateFieldSet(os);
            os.CommitChanges();
            app.Model.BOModel.GetClass(typeof(Tests.LandaTecJobs.TestForm));
            var space = app.CreateObjectSpace();
            var view = app.CreateDetailView(space, space.CreateObject<Tests.LandaTecJobs.TestForm>());
            // The view is shown before anything is checked; the three-field set must give three
            // responses and three holder controls.
            Show(app, view);
            var form = (Tests.LandaTecJobs.TestForm)view.CurrentObject;
            Assert.Equal(3, form.AdditionalInfo.Response.Count);
            // Only ControlDetailItems whose control is a FieldHolderControlDetailItem count, and
            // each must hold exactly one child, its field's editor.
            var holders = view.GetItems<DevExpress.ExpressApp.Layout.ControlDetailItem>().Select(i => i.Control).OfType<FieldHolderControlDetailItem>().ToList();
            Assert.Equal(3, holders.Count);
            Assert.All(holders, h => Assert.Single(h.Controls.Cast<Control>()));
        }

        // The selected questions join the field set.
        [Fact]
        public void SelectedQuestionsJoinTheFieldSet()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var set = os.CreateObject<FieldSet>();
            set.Name = "Exit";
            // Three stand-alone fields, committed so the nested list can load them.
            foreach (var text in new[] { "Reason", "Date", "Notes" }) os.CreateObject<Field>().Text = text;
            os.CommitChanges();
            var window = Nested(app, set, "AllFieldDetails", out var owner);
            // The items of the AllFieldDetails list are Field objects, as the cast below shows.
            var list = (ListView)window.View;
            list.SetSelection(list.CollectionSource.Collection.Cast<Field>().Where(f => f.Text != "Notes").ToList());
            ((DevExpress.ExpressApp.Actions.SimpleAction)window.GetController<LandaTec.Module.Win.ViewControllers.AddFieldDetailsVC>().Actions["actionAddSelectedQuestions"]).DoExecute();
            var stored = app.CreateObjectSpace().GetObject(set);
            // The texts are sorted because the order in which the action adds them is not what is
            // checked.
            Assert.Equal(new[] { "Date", "Reason" }, stored.FieldDetails.Select(d => d.Field.Text).OrderBy(t => t));
        }

        // The selected questions leave the field set's list; linking and unlinking are not offered there.
        [Fact]
        public void SelectedQuestionsAreRemoved()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var set = CreateFieldSet(os);
            os.CommitChanges();
            var window = Nested(app, set, "FieldDetails", out var owner);
            var list = (ListView)window.View;
            // Linking and unlinking are turned off on this nested list.
            Assert.False(window.GetController<LinkUnlinkController>().LinkAction.Active);
            Assert.False(window.GetController<LinkUnlinkController>().UnlinkAction.Active);
            list.SetSelection(list.CollectionSource.Collection.Cast<FieldDetails>().Where(d => d.Field.Text == "Income").ToList());
            ((DevExpress.ExpressApp.Actions.SimpleAction)window.GetController<LandaTec.Module.Win.ViewControllers.RemoveFieldDetailsVC>().Actions["actionRemoveSelectedQuestions"]).DoExecute();
            // The removal shows at once on the owner detail view's field set, before any commit,
            // and the remaining details keep their order.
            Assert.Equal(new[] { "Name", "Seen on" }, ((FieldSet)owner.CurrentObject).FieldDetails.Select(d => d.Field.Text));
            // The list shares the owner's object space, so committing it stores the removal and
            // two details remain.
            list.ObjectSpace.CommitChanges();
            Assert.Equal(2, app.CreateObjectSpace().GetObject(set).FieldDetails.Count);
        }

        // The questions are numbered by tens in the order the list shows them.
        [Fact]
        public void QuestionsAreNumberedInListOrder()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var set = CreateFieldSet(os);
            // 100 minus each order reverses the details' relative order; for example 10 and 30
            // become 90 and 70.
            foreach (var details in set.FieldDetails) details.Order = 100 - details.Order;
            os.CommitChanges();
            var window = Nested(app, set, "FieldDetails", out var owner);
            var list = (ListView)window.View;
            // The shown order is captured before the action; renumbering follows it, giving 10, 20
            // and 30 down the list whatever the earlier values.
            var shown = list.CollectionSource.Collection.Cast<FieldDetails>().ToList();
            ((DevExpress.ExpressApp.Actions.SimpleAction)window.GetController<LandaTec.Module.Win.ViewControllers.AutoOrderFieldDetailsVC>().Actions["actionAutoOrderFieldDetails"]).DoExecute();
            Assert.Equal(new[] { 10, 20, 30 }, shown.Select(d => d.Order));
        }

        // The field chosen for a shortcut shows its answer editor, whose text becomes the shortcut's response value.
        [Fact]
        public void ShortcutTakesTheAnswerOfItsField()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var shortcut = os.CreateObject<LandaTec.Module.Models.FieldShortcuts.FieldShortcut>();
            shortcut.FieldSet = CreateFieldSet(os);
            var view = app.CreateDetailView(os, shortcut);
            Show(app, view);
            view.CreateControls();
            // Find with searchAllChildren true finds the combo named FieldDetails anywhere in the
            // view; Single requires exactly one.
            var field = (ComboBox)((Control)view.Control).Controls.Find("FieldDetails", true).Single();
            field.SelectedItem = field.Items.Cast<object>().Single(c => c.ToString() == "Name");
            // Setting SelectedItem in code does not raise SelectionChangeCommitted, so the
            // protected OnSelectionChangeCommitted is called through reflection to act like a
            // user's pick.
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(field, new object[] { EventArgs.Empty });
            // The chosen field's answer editor sits as the only child of the ResponsePanelControl
            // item.
            var panel = (PanelControl)view.GetItems<DevExpress.ExpressApp.Layout.ControlDetailItem>().Single(i => i.Id == "ResponsePanelControl").Control;
            ((BaseEdit)panel.Controls.Cast<Control>().Single()).EditValue = "Ann";
            Assert.Equal("Ann", shortcut.FieldResponseValue);
        }

        /// <summary>
        /// Searches all descendants by name; Single throws on zero or several matches, and the cast
        /// throws if the match is not a Button.
        /// </summary>
        static Button Find(Control parent, string name) => (Button)parent.Controls.Find(name, true).Single();

        // New on the field set's questions opens the new-field wizard; Next makes the chosen kind of field,
        // Back drops it, Finish adds the field to the field set.
        [Fact]
        public void NewFieldWizardAddsTheChosenKindOfField()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var set = os.CreateObject<FieldSet>();
            set.Name = "Exit";
            os.CommitChanges();
            var window = Nested(app, set, "AllFieldDetails", out var owner);
            Window wizard = null;
            // Handling ModalWindowShowing stops the wizard from opening modally and keeps its
            // window for the test.
            app.ShowViewStrategy.ModalWindowShowing += (s, e) => { e.Handled = true; wizard = e.Window; };
            var newAction = window.GetController<NewObjectViewController>().NewObjectAction;
            // The first item of the New action is used, or null if it has none.
            newAction.DoExecute(newAction.Items.FirstOrDefault());
            var wrapper = (FieldWrapper)wizard.View.CurrentObject;
            wrapper.Name = "Income";
            wrapper.Type = FieldWrapper.FieldTypes.NumberWithDecimals;
            using (var form = wizard.GetController<WizardController>().WizardForm)
            {
                form.Show();
                // Next builds a FieldDecimal for NumberWithDecimals and names it from the wrapper.
                Find(form, "btnNext").PerformClick();
                var page = (XafWizardPage)form.WizardControl.SelectedPage;
                Assert.IsType<FieldDecimal>(page.View.CurrentObject);
                Assert.Equal("Income", ((Field)page.View.CurrentObject).Text);
                // Going back and then forward again makes a new field; the final check that only
                // one Field is stored shows the first one was dropped.
                Find(form, "btnPrevious").PerformClick();
                Find(form, "btnNext").PerformClick();
                Find(form, "btnFinish").PerformClick();
            }
            // Finish adds the details to the owner's field set without committing, so the test
            // commits the list's object space next.
            var details = ((FieldSet)owner.CurrentObject).FieldDetails.Single();
            Assert.IsType<FieldDecimal>(details.Field);
            window.View.ObjectSpace.CommitChanges();
            Assert.Equal("Income", app.CreateObjectSpace().GetObject(set).FieldDetails.Single().Field.Text);
            // The field made before going back is not kept.
            Assert.Single(app.CreateObjectSpace().GetObjects<Field>());
        }

        // The field set wizard (at a usable size) names its shortcuts page, and its review page shows the answer sheet
        // of the questions; Finish saves the set though a question is Required and unanswered on the review page, and the list it was
        // started from shows the saved set without Refresh.
        [Fact]
        public void FieldSetWizardPreviewsTheAnswerSheet()
        {
            var app = new ProgramApplication().LogOnAs();
            // A root list of field sets; its New action opens the field set wizard.
            var window = Show(app, app.CreateListView(app.CreateObjectSpace(), typeof(FieldSet), true));
            window.View.CreateControls();
            Window wizard = null;
            app.ShowViewStrategy.ModalWindowShowing += (s, e) => { e.Handled = true; wizard = e.Window; };
            var newAction = window.GetController<NewObjectViewController>().NewObjectAction;
            // Items[0] throws if the New action offers no items.
            newAction.DoExecute(newAction.Items[0]);
            var set = (FieldSet)wizard.View.CurrentObject;
            set.Name = "Exit";
            // One question is added in the wizard's object space and marked Required, and it is
            // never answered.
            var field = wizard.View.ObjectSpace.CreateObject<Field>();
            field.Text = "Reason";
            var details = wizard.View.ObjectSpace.CreateObject<FieldDetails>();
            details.Field = field;
            details.FieldSet = set;
            details.Required = true;
            using (var form = wizard.GetController<WizardController>().WizardForm)
            {
                form.Show();
                // The wizard must open with a client area of at least 640 by 480.
                Assert.True(form.ClientSize.Width >= 640 && form.ClientSize.Height >= 480);
                var pages = form.WizardControl.Pages;
                // Five clicks of Next end on the review page, passing the shortcuts page at index
                // 3.
                for (int i = 0; i < 5; i++) Find(form, "btnNext").PerformClick();
                Assert.Equal("Create Shortcuts", pages[3].Text);
                Assert.Equal("FieldSetWizardFlowPage3", ((XafWizardPage)pages[3]).View.Id);
                Assert.Equal("FieldSetWizardReviewPage", ((XafWizardPage)form.WizardControl.SelectedPage).View.Id);
                // The review page fills set.ResponseSet with one response for the single question.
                Assert.Equal("Reason", set.ResponseSet.Response.Single().FieldText);
                Find(form, "btnFinish").PerformClick();
            }
            // After Finish one field set is stored with its question, the list it came from
            // already holds it, and the preview's response set was not stored.
            var stored = app.CreateObjectSpace().GetObjects<FieldSet>().Single();
            Assert.Equal("Reason", stored.FieldDetails.Single().Field.Text);
            Assert.Equal("Exit", ((ListView)window.View).CollectionSource.List.Cast<FieldSet>().Single().Name);
            Assert.Empty(app.CreateObjectSpace().GetObjects<ResponseSet>());
        }
    }
}
