/*
 * Shows a dialog that builds its view model from the given text and two selectable lists. On OK it
 * returns the chosen loading number, prefixed with the list it came from.
 */
using SolroRel.Common;
using SolroRel.Maintenance.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
namespace SolroRel.Maintenance.View
{
    /// <summary>
    /// LoadNumberView.xaml 的交互逻辑
    /// </summary>
    public partial class LoadNumberView : Window
    {
        /// <summary>
        /// Stays null unless OK is pressed with an item selected in either list; the caller reads
        /// it after the dialog closes.
        /// </summary>
        public string SelectedNumber;
        LoadNumberViewModel model = null;
        public LoadNumberView(string loadingNumberText)
        {
            InitializeComponent();
            model = new LoadNumberViewModel(loadingNumberText);
            this.DataContext = model;
        }


     
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // P1 wins when both lists have a selection. A P2 item with loading number 123 yields
            // "P2-123". With neither selected, SelectedNumber keeps its previous value, yet
            // DialogResult is still set to true.
            if (model.P1SelectedItem != null)
                SelectedNumber = "P1-" + model.P1SelectedItem.LoadingNumber;
            else if (model.P2SelectedItem != null)
                SelectedNumber = "P2-" + model.P2SelectedItem.LoadingNumber;

            this.DialogResult = true;
        }

        
    }
}
