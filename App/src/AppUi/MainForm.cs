/*
 * Main menu of three items, each registered with an id that ItemActivate switches on. Loading the
 * form initialises the store and imports a file before the base load runs. Closing the form shuts
 * the store down and exits the application. Counting lets the user pick one of the store's pages
 * and opens a workspace for it, while Exchange and Service each open their dialog modally.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using App.Dialogs;
using App.Forms2;
using App.Storage;
using App.Ui;
using Dialogs2;

namespace AppUi
{
    /// <summary>
    /// The main menu that the splash screen opens. It starts the store when it loads and shuts it
    /// down, ending the program, when it closes.
    /// </summary>
    public class MainForm : ItemListForm
    {
        /// <summary>
        /// These ids are handed to AddItemRow and come back through ItemActivate, so they must stay
        /// distinct.
        /// </summary>
        private const int ItemCounting = 0;
        private const int ItemExchange = 1;
        private const int ItemService = 2;

        public MainForm()
        {
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(238, 295);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Text = "Inventory";
        }

        protected override void OnLoad(EventArgs e)
        {
            // The store is initialised before the import, and both happen before base.OnLoad.
            PageStore.Instance().Initialize();
            PageStore.Instance().ImportFile();
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The base handler runs first, so FormClosed subscribers still see an open store.
            // Shutdown then precedes Application.Exit.
            base.OnFormClosed(e);
            PageStore.Instance().Shutdown();
            Application.Exit();
        }

        protected override void InitItems()
        {
            AddItemRow("Counting", ItemCounting);
            AddItemRow("Exchange", ItemExchange);
            AddItemRow("Service", ItemService);
        }

        protected override void ItemActivate(int id)
        {
            switch (id)
            {
                case ItemCounting:
                    {
                        // The pages are offered by their first column; a cancelled pick opens nothing.
                        DataTable pages = PageStore.Instance().ReadPages();
                        // names holds one entry per page row, in row order, so a picked index maps
                        // straight back to its row's name.
                        string[] names = new string[pages.Rows.Count];
                        for (int i = 0; i < names.Length; i++)
                            names[i] = pages.Rows[i][0].ToString();
                        int index = ListPickerDialog.ShowPicker(names, "Counting");
                        // Any negative index counts as no pick. Otherwise the index selects the
                        // workspace's name.
                        if (index > -1)
                        {
                            new WorkspaceForm(names[index]).ShowDialog();
                        }
                        break;
                    }
                case ItemExchange:
                    new EditDialog().ShowDialog();
                    break;
                case ItemService:
                    new ItemDialog().ShowDialog();
                    break;
            }
            // Runs after every case, including an unmatched id, so the menu comes back to the
            // front once a dialog closes.
            Activate();
        }
    }
}
