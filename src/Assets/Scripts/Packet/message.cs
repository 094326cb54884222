/*
 * Describes one message record: its id, its type, the sender and receiver access ids, the text
 * content, an attached item given by type, id and amount, a status and a creation time. All ten
 * fields are required, so each is written even when zero. The data fields carry Unity's
 * SerializeField, so instances held in Unity-serialized lists keep their values. The extension
 * holder does not carry it.
 */
using ProtoBuf;
using System;

namespace Packet
{
	[Serializable, ProtoContract(Name = @"message")]
	public class message : IExtensible
	{
		/// <summary>
		/// Tags 1 to 10 follow declaration order here. The message_sid values match the long ids
		/// that MessageAction lists under its own tag 1.
		/// </summary>
		[UnityEngine.SerializeField]
		private long _message_sid;
		[ProtoMember(1, IsRequired = true, Name = @"message_sid", DataFormat = DataFormat.TwosComplement)]
		public long message_sid
		{
			get { return _message_sid; }
			set { _message_sid = value; }
		}

		[UnityEngine.SerializeField]
		private int _message_type;
		[ProtoMember(2, IsRequired = true, Name = @"message_type", DataFormat = DataFormat.TwosComplement)]
		public int message_type
		{
			get { return _message_type; }
			set { _message_type = value; }
		}

		[UnityEngine.SerializeField]
		private string _sender_access_id;
		[ProtoMember(3, IsRequired = true, Name = @"sender_access_id", DataFormat = DataFormat.Default)]
		public string sender_access_id
		{
			get { return _sender_access_id; }
			set { _sender_access_id = value; }
		}

		/// <summary>
		/// The wire uses tag 4, not the name reciver_access_id, so renaming the property would
		/// leave the encoded bytes unchanged.
		/// </summary>
		[UnityEngine.SerializeField]
		private string _reciver_access_id;
		[ProtoMember(4, IsRequired = true, Name = @"reciver_access_id", DataFormat = DataFormat.Default)]
		public string reciver_access_id
		{
			get { return _reciver_access_id; }
			set { _reciver_access_id = value; }
		}

		/// <summary>
		/// content is length-prefixed UTF-8. Because it is required, an assigned text is always
		/// written, and its length prefix grows to two bytes once the content reaches 128 bytes.
		/// </summary>
		[UnityEngine.SerializeField]
		private string _content;
		[ProtoMember(5, IsRequired = true, Name = @"content", DataFormat = DataFormat.Default)]
		public string content
		{
			get { return _content; }
			set { _content = value; }
		}

		[UnityEngine.SerializeField]
		private int _item_type;
		[ProtoMember(6, IsRequired = true, Name = @"item_type", DataFormat = DataFormat.TwosComplement)]
		public int item_type
		{
			get { return _item_type; }
			set { _item_type = value; }
		}

		/// <summary>
		/// item_sid is a long while item_amount is an int. An amount of 1, for example, encodes in
		/// one value byte.
		/// </summary>
		[UnityEngine.SerializeField]
		private long _item_sid;
		[ProtoMember(7, IsRequired = true, Name = @"item_sid", DataFormat = DataFormat.TwosComplement)]
		public long item_sid
		{
			get { return _item_sid; }
			set { _item_sid = value; }
		}

		[UnityEngine.SerializeField]
		private int _item_amount;
		[ProtoMember(8, IsRequired = true, Name = @"item_amount", DataFormat = DataFormat.TwosComplement)]
		public int item_amount
		{
			get { return _item_amount; }
			set { _item_amount = value; }
		}

		[UnityEngine.SerializeField]
		private int _status;
		[ProtoMember(9, IsRequired = true, Name = @"status", DataFormat = DataFormat.TwosComplement)]
		public int status
		{
			get { return _status; }
			set { _status = value; }
		}

		/// <summary>
		/// create_date is a long varint and takes at most ten bytes for any value.
		/// </summary>
		[UnityEngine.SerializeField]
		private long _create_date;
		[ProtoMember(10, IsRequired = true, Name = @"create_date", DataFormat = DataFormat.TwosComplement)]
		public long create_date
		{
			get { return _create_date; }
			set { _create_date = value; }
		}

		/// <summary>
		/// This field has no SerializeField, unlike the data fields, so Unity does not save it.
		/// </summary>
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
