// Stand-in for the host application's New Project wizard (TELTATRO.AppKit), which cannot be had:
// a page for the new project's name and folder, and a page "SelectImport" that starts one of the
// import wizards it is given inside this wizard.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TELTATRO.AppKit
{
    public class NewProjectWizardDialog : WizardDialog
    {
        readonly SelectImportPage mSelectImport = new SelectImportPage();

        public NewProjectWizardDialog()
        {
            Text = "New Project";
            ShowCheckBox.Visible = false;
            AddPage("Project", new ProjectPage());
            AddPage("SelectImport", mSelectImport);
        }

        /// <summary>Offers the import wizard under its import type; its pages are shown in this wizard.</summary>
        public void AddImport(string importType, WizardDialog wizard)
        {
            AddWizard(wizard);
            mSelectImport.Add(importType, wizard);
        }

        /// <summary>On this wizard's own pages: the name and folder go into the bag, and there is nothing to finish.</summary>
        protected override void OnUpdateUI(Control c)
        {
            SaveToPropertyBag(PropertyBag);
            if (CurrentPage != null) WizardSubheading = CurrentPage.Text;
            EnableOkButton(false);
        }

        internal static void AddField(Dialog page, string label, Control field, int top)
        {
            page.Controls.Add(new Label { Text = label, Location = new Point(12, top + 3), AutoSize = true });
            field.Location = new Point(120, top);
            field.Width = 400;
            page.Controls.Add(field);
        }
    }

    /// <summary>The new project's name and folder.</summary>
    class ProjectPage : Dialog
    {
        public ProjectPage()
        {
            Text = "Name the new project...";
            NewProjectWizardDialog.AddField(this, "Project name:", new TextBox { Name = "sync_attribute_Name" }, 12);
            NewProjectWizardDialog.AddField(this, "Project folder:", new TextBox { Name = "sync_attribute_Folder" }, 44);
        }

        protected override void OnDialogActivated(EventArgs e) { WizardDialog.SetNextPage("SelectImport"); }
    }

    /// <summary>Choosing an import type makes that import wizard's first page the next page.</summary>
    class SelectImportPage : Dialog
    {
        readonly Dictionary<string, WizardDialog> mImports = new Dictionary<string, WizardDialog>();
        readonly ComboBox mImportType = new ComboBox { Name = "mImportType", DropDownStyle = ComboBoxStyle.DropDownList };

        public SelectImportPage()
        {
            Text = "Select what to import...";
            NewProjectWizardDialog.AddField(this, "Import:", mImportType, 12);
        }

        public void Add(string importType, WizardDialog wizard)
        {
            mImports.Add(importType, wizard);
            mImportType.Items.Add(importType);
        }

        protected override void OnDialogActivated(EventArgs e) { SetNextPage(); }
        protected override void OnSelectedIndexChanged(Control c) { SetNextPage(); }

        void SetNextPage()
        {
            string type = (string)mImportType.SelectedItem;
            WizardDialog.SetNextPage(type == null ? null : mImports[type].GetFirstPage());
        }
    }
}
