/*
 * Ranking query with user_access_id, request_type and a start_index/end_index pair. All four are
 * required, so each is written even at zero. Nothing here ties the two indexes together, and an
 * end below the start is sent as given.
 */
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"AskLeaderboardRanking")]
	public class AskLeaderboardRanking : IExtensible
	{
		
		
		
		private string _user_access_id;
		[ProtoMember(1, IsRequired = true, Name = @"user_access_id", DataFormat = DataFormat.Default)]
		public string user_access_id
		{
			get
			{
				return _user_access_id;
			}
			set
			{
				_user_access_id = value;
			}
		}
		private int _request_type;
		[ProtoMember(2, IsRequired = true, Name = @"request_type", DataFormat = DataFormat.TwosComplement)]
		public int request_type
		{
			get
			{
				return _request_type;
			}
			set
			{
				_request_type = value;
			}
		}
		/// <summary>
		/// The indexes are plain ints with no range handling here. Negative values are legal on the
		/// wire and encode as ten-byte varints.
		/// </summary>
		private int _start_index;
		[ProtoMember(3, IsRequired = true, Name = @"start_index", DataFormat = DataFormat.TwosComplement)]
		public int start_index
		{
			get
			{
				return _start_index;
			}
			set
			{
				_start_index = value;
			}
		}
		private int _end_index;
		[ProtoMember(4, IsRequired = true, Name = @"end_index", DataFormat = DataFormat.TwosComplement)]
		public int end_index
		{
			get
			{
				return _end_index;
			}
			set
			{
				_end_index = value;
			}
		}

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
