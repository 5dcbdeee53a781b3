/*
 * Adds a Maintenance entry under the Administrator node, enabled only for users with the
 * Maintenance permission, that opens a themed maintenance window owned by the main window.
 */
using SolroRel.Command;
using SolroRel.Common;
using SolroRel.Core;
using SolroRel.Parameter;
using SolroRel.SystemProperties.View;
using Delta.Windows.Shared;

namespace SolroRel.Maintenance
{
    [TreeNodePart(BaseTreeNode = "Administrator", PreviousTreeNode = "SystemSetting")]
    public class MaintenanceTreeNode : TreeNodePart
    {
        public MaintenanceTreeNode()
            : base("Maintenance")
        {
            IsEanbled = SystemParam.CurrentUser.GetPermission(OperateItemEnum.Maintenance);
        }

        public override void Execute()
        {
            // Nothing opens until a device configuration exists; each run creates and shows a new
            // modeless window.
            if (!IoC.Get<IStartupLoadService>().IsHasDeviceConfig())
                return;
            base.Execute();
            var view = new MaintenanceView();
            view.Owner = System.Windows.Application.Current.MainWindow;
            SkinStorage.SetVisualStyle(view, XamlHeper.ThemeStyle);
            view.Show();
        }
    }
}
