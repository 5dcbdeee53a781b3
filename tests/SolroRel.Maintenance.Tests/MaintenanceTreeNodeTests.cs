/*
 * Checks that a new maintenance tree node is enabled only when SystemParam.CurrentUser holds the
 * Maintenance right. CurrentUser is shared static state, so the test restores the previous user in
 * finally, even if an assertion fails.
 */
using SolroRel.Parameter;
using Xunit;

namespace SolroRel.Maintenance.Tests
{
    public class MaintenanceTreeNodeTests
    {
        [Fact]
        public void Node_IsEnabledOnlyForAUserGrantedMaintenance()
        {
            User previous = SystemParam.CurrentUser;
            try
            {
                SystemParam.CurrentUser = new User();
                Assert.False(new MaintenanceTreeNode().IsEanbled);

                SystemParam.CurrentUser = new User(OperateItemEnum.Maintenance);
                Assert.True(new MaintenanceTreeNode().IsEanbled);
            }
            finally
            {
                SystemParam.CurrentUser = previous;
            }
        }
    }
}
