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
using static Tests.LandaTecJobs.LandaTecTests;

namespace Tests.LandaTecWinJobs
{
    public class LandaTecWinTests
    {
        /// <summary>The answer sheet of a new form for the "Intake" field set.</summary>
        static ResponseSet Sheet(XafApplication app, IObjectSpace os)
        {
            var set = CreateFieldSet(os);
            ResponseSet responses = null;
            ResponseSetGenerator.PopulateResponseSet(os.CreateObject<Tests.LandaTecJobs.TestForm>(), set, ref responses);
            return responses;
        }

        /// <summary>A field set's nested list of the given member, in a window over the field set's detail view.</summary>
        static Window Nested(XafApplication app, FieldSet set, string member, out DetailView owner)
        {
            var os = app.CreateObjectSpace();
            owner = app.CreateDetailView(os, os.GetObject(set));
            var source = new PropertyCollectionSource(os, typeof(FieldSet), owner.CurrentObject, XafTypesInfo.Instance.FindTypeInfo(typeof(FieldSet)).FindMember(member));
            var list = app.CreateListView("FieldSet_" + member + "_ListView", source, false);
            var window = Show(app, list);
            list.CreateControls();
            return window;
        }

        // J004-01: the module brings the questionnaire module and its absent Windows modules.
        [Fact]
        public void ModuleBringsItsRequiredModules()
        {
            var app = new ProgramApplication();
            foreach (var type in new[] { typeof(LandaTecWindowsFormsModule), typeof(LandaTec.Module.LandaTecModule), typeof(MelvoRio.Win.MelvoRioWin),
                typeof(GalmeRen.Module.GalmeRenModule), typeof(GalmeRen.Module.Win.GalmeRenWindowsFormsModule), typeof(OmegaWizard.Win.OmegaWizardWin) })
                Assert.Contains(app.Modules, m => m.GetType() == type);
            Assert.Contains(typeof(FieldSet), app.NavigationTypes);
        }

        // J004-05: a comment is an "Add comments" label with the chevrons image that opens a memo writing the comment.
        [Fact]
        public void CommentEditorWritesTheComment()
        {
            var app = new ProgramApplication();
            var os = app.CreateObjectSpace();
            var response = Sheet(app, os).Response[0];
            var editor = (CommentsPropertyEditor)ControlFactory.GenerateControl(response, "Comment", app, os);
            var control = (ResponseCommentControl)editor.Control;
            Assert.NotNull(((LabelControl)control.Controls["lblAddComments"]).Appearance.Image);
            ((MemoEdit)control.Controls["memoComment"]).Text = "called back";
            Assert.Equal("called back", response.Comment);
        }
    }
}
