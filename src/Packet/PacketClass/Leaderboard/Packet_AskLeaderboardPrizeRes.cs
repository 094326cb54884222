/*
 * Reply carrying a status code and a repeated list of LeaderboardPrize entries. The list exists
 * from construction, so readers get an empty list rather than null when a reply has no prizes.
 */
using System.Collections.Generic;
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"AskLeaderboardPrizeRes")]
	public class AskLeaderboardPrizeRes : IExtensible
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
		/// <summary>
		/// There is no setter, so entries are added to this list in place, both by decoding and by
		/// callers.
		/// </summary>
		private readonly List<LeaderboardPrize> _leaderboard_prizes = new List<LeaderboardPrize>();
		[ProtoMember(2, Name = @"leaderboard_prizes", DataFormat = DataFormat.Default)]
		public List<LeaderboardPrize> leaderboard_prizes
		{
			get
			{
				return _leaderboard_prizes;
			}
		}

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
