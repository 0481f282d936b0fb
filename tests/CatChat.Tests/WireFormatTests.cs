/*
 * Round-trips a completed CommandResult through JsonCommandSerializer and checks that RCO comes
 * back null while each item, even one inside a nested list, keeps its concrete type and values.
 */
using System.Collections.Generic;
using Applications.Chat.Data;
using CS2JS.DotNet;
using QUASADEX.Commands;
using Xunit;

namespace CatChat.Tests
{
    /// <summary>
    /// Every request and answer of every job crosses the wire through JsonCommandSerializer.
    /// </summary>
    public class WireFormatTests
    {
        [Fact]
        public void AnswerItemsKeepTheirTypesAndExcludedMembersStayHome()
        {
            var result = new CommandResult { Status = CommandStatusCode.completed, RCO = "local" };
            result.Items.Add(new ChatItemData { Name = "a", ChangeTimeTick = "0001" });
            result.Items.Add(new ChatErrorInfo("refused"));
            // The nested List<object> shows that types are kept inside collections too, not only
            // at the top level of Items.
            result.Items.Add(new List<object> { new ChatReadCommand { LogicalPath = "/x" } });

            var back = Assert.IsType<CommandResult>(JsonCommandSerializer.Deserialize(JsonCommandSerializer.Serialize(result)));

            // RCO went out as "local", so null shows the serializer left it out.
            Assert.Null(back.RCO);
            Assert.Equal("0001", Assert.IsType<ChatItemData>(back.Items[0]).ChangeTimeTick);
            Assert.Equal("refused", Assert.IsType<ChatErrorInfo>(back.Items[1]).Message);
            var inner = Assert.IsType<List<object>>(back.Items[2]);
            Assert.Equal("/x", Assert.IsType<ChatReadCommand>(inner[0]).LogicalPath);
        }
    }
}
