/*
 * Builds a grid of loading positions for binding and tracks which one is chosen in either of two
 * grids, P1 and P2. Both grids are filled from the same list of labels. The two selections exclude
 * each other, so choosing an item in one clears the other. The constructor parses an existing
 * loading-number text to restore the selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SolroRel.Maintenance.ViewModel
{
    public class LoadNumberViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        ObservableCollection<LoadingNumberModel> vms;
        public ObservableCollection<LoadingNumberModel> Vms
        {
            get { return vms; }
            set { vms = value; NotifyChanged("Vms"); }
        }

        ObservableCollection<LoadingNumberModel> vms1;
        public ObservableCollection<LoadingNumberModel> Vms1
        {
            get { return vms1; }
            set { vms1 = value; NotifyChanged("Vms1"); }
        }

        public int RowCount
        {
            get
            { return rowCount; }
            set { rowCount = value; NotifyChanged("RowCount"); }
        }

        public int ColumnCount
        {
            get
            { return columnCount; }
            set { columnCount = value; NotifyChanged("ColumnCount"); }
        }

        /// <summary>
        /// P1-1选择
        /// </summary>
        private LoadingNumberModel _p1SelectedItem;
        public LoadingNumberModel P1SelectedItem
        {
            get
            {
                return _p1SelectedItem;
            }

            set
            {
                // A non-null P1 item clears P2 through its setter. That nested call passes null,
                // so it does not clear P1 back.
                if (value != null & P2SelectedItem != null)
                {
                    P2SelectedItem = null;
                }
                _p1SelectedItem = value;
                NotifyChanged("P1SelectedItem");
            }
        }

        /// <summary>
        /// P2-1选择
        /// </summary>
        private LoadingNumberModel _p2SelectedItem;
        public LoadingNumberModel P2SelectedItem
        {
            get
            {
                return _p2SelectedItem;
            }

            set
            {
                // Mirror of the P1 setter: a non-null P2 item clears P1.
                if (value != null & P1SelectedItem != null)
                {
                    P1SelectedItem = null;
                }
                _p2SelectedItem = value;
                NotifyChanged("P2SelectedItem");
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so SetLoadingNumber sees 9 rows and
        /// 6 columns. Setting RowCount or ColumnCount later only raises a notification and does not
        /// rebuild the grids.
        /// </summary>
        private int rowCount = 9,columnCount=6;
        /// <summary>
        /// The text is read as a prefix of three characters and a position, such as "P1-A-3".
        /// Shorter text, such as "" or "P0", selects nothing. Any prefix other than "P1-" is
        /// looked up in the P2 grid, and no match leaves that selection null.
        /// </summary>
        public LoadNumberViewModel(string loadingNumberTxt)
        {
            // Must run before the lookups below, which search Vms and Vms1.
            SetLoadingNumber();
            //已选择的加载序号
            string subStr = loadingNumberTxt.Length > 3 ? loadingNumberTxt.Substring(3) : string.Empty;
            if (loadingNumberTxt.StartsWith("P1-"))
            {
                P1SelectedItem = Vms.FirstOrDefault(p => p.LoadingNumber == subStr.Trim());
            }
            else//P2才有选择项。P0、S0不用选择
            {
                P2SelectedItem = Vms1.FirstOrDefault(p => p.LoadingNumber == subStr.Trim());
            }
        }
        private void SetLoadingNumber()
        {
            List<LoadingNumberModel> lst = new List<LoadingNumberModel>();
            // Rows run from rowCount down to 1 and columns from 'A' (character 65) on. The default
            // grid therefore lists "A-9" to "F-9" first and ends with "F-1", 54 labels in all.
            for (int i = rowCount; i >= 1; i--)
            {
                for (int j = 65; j <= 64 + columnCount; j++)
                {
                    LoadingNumberModel model = new LoadingNumberModel();
                    model.LoadingNumber = $"{(char)j}-{i}";
                    lst.Add(model);
                }


            }
            // Both collections are filled from the same list, so they are separate collections
            // holding the same model objects.
            Vms = new ObservableCollection<LoadingNumberModel>(lst);
            Vms1 = new ObservableCollection<LoadingNumberModel>(lst);

        }
        protected void NotifyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
    /// <summary>
    /// One cell label, such as "C-4". The public loadingNumber field can also be set directly,
    /// which raises no notification.
    /// </summary>
    public class LoadingNumberModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// 加载序号
        /// </summary>
        public string loadingNumber;
        public string LoadingNumber
        {
            get { return loadingNumber; }
            set { loadingNumber = value; NotifyChanged("LoadingNumber"); }
        }
        protected void NotifyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
