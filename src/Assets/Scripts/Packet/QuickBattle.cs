/*
 * Carries a position, a distance, the player's name and sns_id, a rank, a ticket count and a
 * nested team. Every field is required, so each one is written even when it is zero.
 */
using ProtoBuf;
using System;

namespace Packet
{
	[Serializable, ProtoContract(Name = @"QuickBattle")]
	public class QuickBattle : IExtensible
	{
		/// <summary>
		/// latitude and longitude are doubles and keep their full precision; both are sent with
		/// every message because they are required.
		/// </summary>
		private double _latitude;
		[ProtoMember(1, IsRequired = true, Name = @"latitude", DataFormat = DataFormat.TwosComplement)]
		public double latitude
		{
			get { return _latitude; }
			set { _latitude = value; }
		}

		private double _longitude;
		[ProtoMember(2, IsRequired = true, Name = @"longitude", DataFormat = DataFormat.TwosComplement)]
		public double longitude
		{
			get { return _longitude; }
			set { _longitude = value; }
		}

		private double _distance;
		[ProtoMember(3, IsRequired = true, Name = @"distance", DataFormat = DataFormat.TwosComplement)]
		public double distance
		{
			get { return _distance; }
			set { _distance = value; }
		}

		/// <summary>
		/// Strings are length-prefixed UTF-8. A five-character ASCII name, for example, takes one
		/// tag byte, one length byte and five data bytes.
		/// </summary>
		private string _player_name;
		[ProtoMember(4, IsRequired = true, Name = @"player_name", DataFormat = DataFormat.Default)]
		public string player_name
		{
			get { return _player_name; }
			set { _player_name = value; }
		}

		private string _sns_id;
		[ProtoMember(5, IsRequired = true, Name = @"sns_id", DataFormat = DataFormat.Default)]
		public string sns_id
		{
			get { return _sns_id; }
			set { _sns_id = value; }
		}

		private int _battle_rank;
		[ProtoMember(6, IsRequired = true, Name = @"battle_rank", DataFormat = DataFormat.TwosComplement)]
		public int battle_rank
		{
			get { return _battle_rank; }
			set { _battle_rank = value; }
		}

		/// <summary>
		/// battle_tickets uses the same int varint encoding as battle_rank, so a value below 128
		/// fits in one byte after its tag.
		/// </summary>
		private int _battle_tickets;
		[ProtoMember(7, IsRequired = true, Name = @"battle_tickets", DataFormat = DataFormat.TwosComplement)]
		public int battle_tickets
		{
			get { return _battle_tickets; }
			set { _battle_tickets = value; }
		}

		/// <summary>
		/// The team is written as a length-prefixed embedded message under tag 8. It is a reference
		/// field and starts null until it is assigned.
		/// </summary>
		private team _team_data;
		[ProtoMember(8, IsRequired = true, Name = @"team_data", DataFormat = DataFormat.Default)]
		public team team_data
		{
			get { return _team_data; }
			set { _team_data = value; }
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
