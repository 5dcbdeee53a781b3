/*
 * Builds the maintenance window's tabs from the device roles present in the business dictionary,
 * and stops background work in those tabs when the window closes. Loaded fills both the tab
 * control and the five view fields, and Closing reads those fields, so a view is only stopped if
 * Loaded created it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SolroRel.Command;
using SolroRel.Parameter;
using ISIDef;

// ReSharper disable once CheckNamespace
namespace SolroRel.SystemProperties.View
{
    public partial class MaintenanceView
    {
        public MaintenanceView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Each field is set only in Loaded and only when its role exists, otherwise it stays null,
        /// which is why Closing checks each one.
        /// </summary>
        private SolroRel.Maintenance.View.PTC ptc1;
        private SolroRel.Maintenance.View.PTCEXT ptc2;
        private SolroRel.Maintenance.View.FC fc1;
        private SolroRel.Maintenance.View.Dete dete1;
        private SolroRel.Maintenance.View.Pump pump1;
        private void ChromelessWindow_Closing(object sender, CancelEventArgs e)
        {
            // The PTC, PTC-EX and pump views stop an update thread, while the fraction collector
            // and ISI detector stop a worker; the DAD detector and auto injector views have no
            // field and are not stopped here.
            if (this.ptc1 != null) this.ptc1.StopUpdateThread();
            if (this.fc1 != null) this.fc1.StopWorker();
            if (this.dete1 != null) this.dete1.StopWorker();
            if (this.pump1 != null) this.pump1.StopUpdateThread();
            if (this.ptc2 != null) this.ptc2.StopUpdateThread();
        }

        private void ChromelessWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Dictionary<BusinessRoleEnum, SolroRel.Sensor.IBusiness> busDic = SystemManager.GetInstance().BusinessDic;
            // Tabs appear in the order of these checks, each one only when its role is a key.
            if (busDic.ContainsKey(BusinessRoleEnum.FCCOM))
            {
                this.fc1 = new Maintenance.View.FC();
                this.tabControl.Items.Add(new TabItem() { Header = "ISI Unique Frac", Content = fc1 });
            }
            if (busDic.ContainsKey(BusinessRoleEnum.DETECTOR))
            {
                // A detector whose device is an ISIDef instance gets the ISI panel, and any other
                // detector gets the DAD panel.
                if (busDic[BusinessRoleEnum.DETECTOR].Device is ISIDef.ISIDef)
                {
                    this.dete1 = new Maintenance.View.Dete();
                    this.tabControl.Items.Add(new TabItem() { Header = "ISI Unique DF1", Content = dete1 });
                }
                else
                    this.tabControl.Items.Add(new TabItem() { Header = "DAD Detector", Content = new Maintenance.View.DADDete() });
            }
            if (busDic.ContainsKey(BusinessRoleEnum.AUTOINJECTOR))
                this.tabControl.Items.Add(new TabItem() { Header = "Auto Injector", Content = new Maintenance.View.AutoInjector() });
            if (busDic.ContainsKey(BusinessRoleEnum.PTC))
            {
                this.ptc1 = new Maintenance.View.PTC();
                this.tabControl.Items.Add(new TabItem() { Header = "PTC", Content = ptc1 });
            }
            if (busDic.ContainsKey(BusinessRoleEnum.PTCEXT))
            {
                this.ptc2 = new Maintenance.View.PTCEXT();
                this.tabControl.Items.Add(new TabItem() { Header = "PTC-EX", Content = ptc2 });
            }
            if (busDic.ContainsKey(BusinessRoleEnum.ISCOM))
            {
                this.pump1 = new Maintenance.View.Pump();
                this.tabControl.Items.Add(new TabItem() { Header = "ISI Pump", Content = pump1 });
            }
        }
    }
}
