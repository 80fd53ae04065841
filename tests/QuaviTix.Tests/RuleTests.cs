/*
 * Checks the pure rules of view models and models without the phone or the server: the home
 * channel rows, the masking of opinion authors, a room's summary text, and attachment sizes under
 * a culture that writes decimals with a comma.
 */
using System.Collections.Generic;
using System.Globalization;
using QuaviTix.Models;
using QuaviTix.ViewModels;
using Xunit;

namespace QuaviTix.Tests
{
    /// <summary>The rules that the jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void HomeChannelsFillRowsOfFourAndMapEachCellToItsChannel()
        {
            // Built with null, so the rows come from the view model's own channels; the last row
            // is expected to end early, with a null name at cell 3 and an empty id at cell 4.
            var home = new MainPageViewModel(null);
            Assert.Equal(4, home.HeaderChannels.Count);
            var row = home.HeaderChannels[1];
            Assert.Equal("补偿结果", row.GetChannelName(3));
            Assert.Equal("5b32015a7f8b9a9f4b845cf8", row.GetChannelId(3));
            Assert.Equal("民意征集", row.GetChannelId(0));
            var last = home.HeaderChannels[3];
            Assert.Equal("在线调查", last.GetChannelName(2));
            Assert.False(last.Hidden3);
            Assert.Null(last.GetChannelName(3));
            Assert.Equal("", last.GetChannelId(4));
        }

        [Theory]
        [InlineData("张三", "张**")]
        [InlineData("欧阳修", "欧**")]
        [InlineData("王", "王")]
        [InlineData(null, null)]
        public void OpinionAuthorsAreMaskedAfterTheFirstCharacter(string name, string shown)
        {
            // Longer names keep only the first character plus two asterisks, whatever their
            // length, so 欧阳修 gives 欧**.
            Assert.Equal(shown, new CollFeedbackModel { name = name }.NameStr);
        }

        [Fact]
        public void ARoomTellsItsOwnersAndLeavesOutUnitsOfMissingSizes()
        {
            // The empty storage size gets no unit, while the room size gets 平方米; the room with
            // only a number is expected unselected.
            var chosen = new RoomInfoModelT { room_no = 201, count = 1, type = "A户型", room_size = "89.5", storage_size = "", onwer = new List<string> { "赵六", "赵七" } };
            Assert.True(chosen.Selected);
            Assert.Equal("选房人：赵六,赵七\n房型：A户型\n房屋面积：89.5平方米\n储藏室号：\n储藏室面积：\n车位：", chosen.RoomMessage());
            Assert.False(new RoomInfoModelT { room_no = 102 }.Selected);
        }

        [Fact]
        public void AnAttachmentSizeIsShownWhereTheDecimalSeparatorIsAComma()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, and 591.5 is expected as 591 B with no fraction;
            // the finally block restores the culture so later tests keep theirs.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("591 B", new SiteAttachModel { file_size = 591.5 }.SizeStr);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
