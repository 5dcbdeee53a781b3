using System;
using System.Linq;
using System.Windows;
using SolroRel.Command;
using SolroRel.Parameter;

namespace SolroRel.Maintenance.Example
{
    /// <summary>
    /// Does the shell's part: signs in a user granted Maintenance, then clicks the node.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application app = new Application();
            Window mainWindow = new Window { Title = "Instrument", Width = 400, Height = 300 };
            app.MainWindow = mainWindow;
            mainWindow.Show();

            SystemParam.CurrentUser = new User(OperateItemEnum.Maintenance);
            // "dad" puts the OurDete detector under DETECTOR, so the DAD page shows in place of DF1.
            if (args.Contains("dad"))
            {
                SystemManager manager = SystemManager.GetInstance();
                manager.BusinessDic[BusinessRoleEnum.DETECTOR] = manager.BusinessDic[BusinessRoleEnum.DETEBusiness];
            }

            MaintenanceTreeNode node = new MaintenanceTreeNode();
            if (node.IsEanbled)
                node.Execute();
            app.Run(mainWindow);
        }
    }
}
