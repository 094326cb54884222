/*
 * Message carrying stage_id, room_id, stage_score and a repeated list of UserItem entries. The
 * three integers are required and always written. use_item_data writes one entry per item and
 * nothing when it is empty.
 */
using System.Collections.Generic;
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"AskSingleStageRewardClearance")]
	public class AskSingleStageRewardClearance : IExtensible
	{
		
		
		
		private int _stage_id;
		[ProtoMember(1, IsRequired = true, Name = @"stage_id", DataFormat = DataFormat.TwosComplement)]
		public int stage_id
		{
			get
			{
				return _stage_id;
			}
			set
			{
				_stage_id = value;
			}
		}
		private int _room_id;
		[ProtoMember(2, IsRequired = true, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
		public int room_id
		{
			get
			{
				return _room_id;
			}
			set
			{
				_room_id = value;
			}
		}
		private int _stage_score;
		[ProtoMember(3, IsRequired = true, Name = @"stage_score", DataFormat = DataFormat.TwosComplement)]
		public int stage_score
		{
			get
			{
				return _stage_score;
			}
			set
			{
				_stage_score = value;
			}
		}
		/// <summary>
		/// A read-only list created with the instance. Callers fill it in place through the getter,
		/// and decoding appends to whatever it already holds.
		/// </summary>
		private readonly List<UserItem> _use_item_data = new List<UserItem>();
		[ProtoMember(4, Name = @"use_item_data", DataFormat = DataFormat.Default)]
		public List<UserItem> use_item_data
		{
			get
			{
				return _use_item_data;
			}
		}

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
