/*
 * Ranking reply with a status code, a leaderboard_type and two repeated Leaderboard lists. The two
 * lists share one element type but are decoded from separate field numbers, 3 and 4.
 */
using System.Collections.Generic;
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"AskLeaderboardRankingRes")]
	public class AskLeaderboardRankingRes : IExtensible
	{
		
		
		private int _status_code;
		[ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = DataFormat.TwosComplement)]
		public int status_code
		{
			get
			{
				return _status_code;
			}
			set
			{
				_status_code = value;
			}
		}
		private int _leaderboard_type;
		[ProtoMember(2, IsRequired = true, Name = @"leaderboard_type", DataFormat = DataFormat.TwosComplement)]
		public int leaderboard_type
		{
			get
			{
				return _leaderboard_type;
			}
			set
			{
				_leaderboard_type = value;
			}
		}
		/// <summary>
		/// Both lists are created with the instance and have no setter. Decoding appends entries,
		/// and an absent field leaves the list empty rather than null.
		/// </summary>
		private readonly List<Leaderboard> _leaderboard = new List<Leaderboard>();
		[ProtoMember(3, Name = @"leaderboard", DataFormat = DataFormat.Default)]
		public List<Leaderboard> leaderboard
		{
			get
			{
				return _leaderboard;
			}
		}

		/// <summary>
		/// This list is told apart from leaderboard only by its field number. Swapping the numbers
		/// would swap which list the decoded entries land in.
		/// </summary>
		private readonly List<Leaderboard> _user_leaderboard = new List<Leaderboard>();
		[ProtoMember(4, Name = @"user_leaderboard", DataFormat = DataFormat.Default)]
		public List<Leaderboard> user_leaderboard
		{
			get
			{
				return _user_leaderboard;
			}
		}

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
