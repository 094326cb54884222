using Packet;
using Xunit;

namespace Game.Tests
{
	public class PacketTests
	{
		[Fact]
		public void PacketSurvivesSerializeAndDeserialize()
		{
			UpdateAttributeUnit sent = new UpdateAttributeUnit { attribute_data = new AttributeUnit { account_nickname = "Player", account_gold = 1200 } };
			byte[] bytes = ProtoLoader.serializeProtoObject(sent);
			UpdateAttributeUnit got = (UpdateAttributeUnit)ProtoLoader.deserializeProtoObject(typeof(UpdateAttributeUnit), bytes);
			Assert.Equal("Player", got.attribute_data.account_nickname);
			Assert.Equal(1200, got.attribute_data.account_gold);
		}
	}
}
