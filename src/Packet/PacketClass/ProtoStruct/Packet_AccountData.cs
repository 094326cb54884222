/*
 * Account record with eleven required members: numeric ids, account and binding strings, an email,
 * the creating game and device ids, and a long create_date. Because they are required, each is
 * written even when it is zero. Field numbers 1 to 11 fix the wire layout, so renaming a C#
 * property leaves the encoding unchanged but renumbering breaks compatibility with existing data.
 */
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"AccountData")]
	public class AccountData : IExtensible
	{
		
		
		/// <summary>
		/// account_sid is an int at field 1 and account_id a string at field 2. The two are
		/// independent members, and both are sent.
		/// </summary>
		private int _account_sid;
		[ProtoMember(1, IsRequired = true, Name = @"account_sid", DataFormat = DataFormat.TwosComplement)]
		public int account_sid
		{
			get
			{
				return _account_sid;
			}
			set
			{
				_account_sid = value;
			}
		}
		/// <summary>
		/// String members like this one start as null on a new instance until they are assigned or
		/// decoded.
		/// </summary>
		private string _account_id;
		[ProtoMember(2, IsRequired = true, Name = @"account_id", DataFormat = DataFormat.Default)]
		public string account_id
		{
			get
			{
				return _account_id;
			}
			set
			{
				_account_id = value;
			}
		}
		private int _bind_type;
		[ProtoMember(3, IsRequired = true, Name = @"bind_type", DataFormat = DataFormat.TwosComplement)]
		public int bind_type
		{
			get
			{
				return _bind_type;
			}
			set
			{
				_bind_type = value;
			}
		}
		private string _bind_access_id;
		[ProtoMember(4, IsRequired = true, Name = @"bind_access_id", DataFormat = DataFormat.Default)]
		public string bind_access_id
		{
			get
			{
				return _bind_access_id;
			}
			set
			{
				_bind_access_id = value;
			}
		}
		/// <summary>
		/// bind_access_token is held as a plain string in memory and is serialized with the rest of
		/// the record.
		/// </summary>
		private string _bind_access_token;
		[ProtoMember(5, IsRequired = true, Name = @"bind_access_token", DataFormat = DataFormat.Default)]
		public string bind_access_token
		{
			get
			{
				return _bind_access_token;
			}
			set
			{
				_bind_access_token = value;
			}
		}
		private string _bind_info;
		[ProtoMember(6, IsRequired = true, Name = @"bind_info", DataFormat = DataFormat.Default)]
		public string bind_info
		{
			get
			{
				return _bind_info;
			}
			set
			{
				_bind_info = value;
			}
		}
		private string _bind_country;
		[ProtoMember(7, IsRequired = true, Name = @"bind_country", DataFormat = DataFormat.Default)]
		public string bind_country
		{
			get
			{
				return _bind_country;
			}
			set
			{
				_bind_country = value;
			}
		}
		private string _email;
		[ProtoMember(8, IsRequired = true, Name = @"email", DataFormat = DataFormat.Default)]
		public string email
		{
			get
			{
				return _email;
			}
			set
			{
				_email = value;
			}
		}
		/// <summary>
		/// create_game_sid and create_device_sid are 32-bit, while create_date at field 11 is
		/// 64-bit.
		/// </summary>
		private int _create_game_sid;
		[ProtoMember(9, IsRequired = true, Name = @"create_game_sid", DataFormat = DataFormat.TwosComplement)]
		public int create_game_sid
		{
			get
			{
				return _create_game_sid;
			}
			set
			{
				_create_game_sid = value;
			}
		}
		private int _create_device_sid;
		[ProtoMember(10, IsRequired = true, Name = @"create_device_sid", DataFormat = DataFormat.TwosComplement)]
		public int create_device_sid
		{
			get
			{
				return _create_device_sid;
			}
			set
			{
				_create_device_sid = value;
			}
		}
		private long _create_date;
		[ProtoMember(11, IsRequired = true, Name = @"create_date", DataFormat = DataFormat.TwosComplement)]
		public long create_date
		{
			get
			{
				return _create_date;
			}
			set
			{
				_create_date = value;
			}
		}

		/// <summary>
		/// Unknown fields read from the wire are stored here and written back out when the record
		/// is serialized again, so data from a newer schema survives a round trip.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
