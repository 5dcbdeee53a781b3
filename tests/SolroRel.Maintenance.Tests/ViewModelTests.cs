/*
 * Checks how the maintenance view models build and change their lists: AdjustValueList numbering,
 * TubeViewModel rack ids, and LoadNumberViewModel selection from a text such as "P1-A-3". In that
 * text, P1 or P2 picks the side and the rest must match a LoadingNumber on that side.
 */
using System.Linq;
using SolroRel.Maintenance.ViewModel;
using Xunit;

namespace SolroRel.Maintenance.Tests
{
    public class ViewModelTests
    {
        [Fact]
        public void AdjustValueList_AppendNumbersAfterLast_RemoveDropsLast()
        {
            AdjustValueList list = new AdjustValueList();

            list.AppendItem();
            // A new list already holds ids 1 and 2, so one append gives 3; each new id is one past
            // the last.
            Assert.Equal(new[] { 1, 2, 3 }, list.AdjustValues.Select(v => v.Id));

            list.RemoveItem();
            list.RemoveItem();
            Assert.Equal(new[] { 1 }, list.AdjustValues.Select(v => v.Id));

            list.RemoveItem();
            // Removing from an empty list is expected to do nothing rather than throw.
            list.RemoveItem();
            Assert.Empty(list.AdjustValues);
        }

        [Fact]
        public void TubeViewModel_UpdateRack_IdsTopDownWithPrefix()
        {
            TubeViewModel model = new TubeViewModel();

            model.UpdateRack1(3, 2);
            model.UpdateRack3(1, 2, "4");

            // UpdateRack1(3, 2) gives numbers 03 down to 01, each with rows A and B. Numbers are
            // padded to two digits and prefixed by 1. The column count follows the second
            // argument.
            Assert.Equal(new[] { "1A03", "1B03", "1A02", "1B02", "1A01", "1B01" }, model.Rack1Tubes.Select(t => t.Id));
            Assert.Equal(2, model.Rack1ColumnCount);
            // Rack 3 takes its prefix from the third argument, here "4".
            Assert.Equal(new[] { "4A01", "4B01" }, model.Rack3Tubes.Select(t => t.Id));
        }

        [Fact]
        public void LoadNumberViewModel_SelectsTheNamedSide()
        {
            LoadNumberViewModel p1 = new LoadNumberViewModel("P1-A-3");
            LoadNumberViewModel p2 = new LoadNumberViewModel("P2-B-1");

            Assert.Equal("A-3", p1.P1SelectedItem.LoadingNumber);
            Assert.Null(p1.P2SelectedItem);
            Assert.Equal("B-1", p2.P2SelectedItem.LoadingNumber);
            Assert.Null(p2.P1SelectedItem);
            // Each side runs from row A to row F, with numbers 9 down to 1 in each row, giving 6 ×
            // 9 = 54 items.
            Assert.Equal("A-9", p1.Vms.First().LoadingNumber);
            Assert.Equal("F-1", p1.Vms.Last().LoadingNumber);
            Assert.Equal(54, p1.Vms1.Count);
        }

        [Fact]
        public void LoadNumberViewModel_ChoosingOneSideClearsTheOther()
        {
            LoadNumberViewModel model = new LoadNumberViewModel("P1-A-3");

            model.P2SelectedItem = model.Vms1[0];
            Assert.Null(model.P1SelectedItem);

            model.P1SelectedItem = model.Vms[1];
            Assert.Null(model.P2SelectedItem);
        }

        [Theory]
        [InlineData("")]
        [InlineData("P0")]
        [InlineData("S0")]
        public void LoadNumberViewModel_ShortTextSelectsNothing(string text)
        {
            LoadNumberViewModel model = new LoadNumberViewModel(text);

            Assert.Null(model.P1SelectedItem);
            Assert.Null(model.P2SelectedItem);
        }
    }
}
