/*
 * Reply with a status code and a list of MaintenanceShutdow entries. Exec hands the reply to every
 * resultEvent subscriber and keeps them subscribed. Handlers added by
 * AskServerMaintenanceRequest.Send therefore fire for each reply until Reset clears them.
 */
using System.Collections.Generic;
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"AskServerMaintenanceRespons")]
	public class AskServerMaintenanceRespons : IExtensible
	{
		public static event Action<AskServerMaintenanceRespons> resultEvent;
		
		public void Exec()
		{
			if (resultEvent != null)
			{
				resultEvent(this);
			}
		}
		public static void Reset()
		{
			resultEvent = null;
		}
		
		
		
		
		/// <summary>
		/// Optional with a default of 0: a zero status is omitted when written, and a reply without
		/// the field reads back as 0.
		/// </summary>
		private int _status_code = (int)0;
		[ProtoMember(1, IsRequired = false, Name = @"status_code", DataFormat = DataFormat.TwosComplement)]
		[System.ComponentModel.DefaultValue(0)]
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
		/// The list is created with the instance and filled by decoding. When no entries arrive it
		/// stays empty rather than null.
		/// </summary>
		private readonly List<MaintenanceShutdow> _maintenance_shutdow = new List<MaintenanceShutdow>();
		[ProtoMember(2, Name = @"maintenance_shutdow", DataFormat = DataFormat.Default)]
		public List<MaintenanceShutdow> maintenance_shutdow
		{
			get
			{
				return _maintenance_shutdow;
			}
		}

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
