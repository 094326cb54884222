/*
 * Reply with a status code, a long version_number, a path_host string, a path_port and node_path.
 * All five are required members written even at their defaults, and unknown fields are kept in
 * extensionObject.
 */
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"AskServerPathRespons")]
	public class AskServerPathRespons : IExtensible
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
		private long _version_number;
		[ProtoMember(2, IsRequired = true, Name = @"version_number", DataFormat = DataFormat.TwosComplement)]
		public long version_number
		{
			get
			{
				return _version_number;
			}
			set
			{
				_version_number = value;
			}
		}
		/// <summary>
		/// path_host is the only reference-typed field, and it stays null on a new instance until
		/// it is set or decoded.
		/// </summary>
		private string _path_host;
		[ProtoMember(3, IsRequired = true, Name = @"path_host", DataFormat = DataFormat.Default)]
		public string path_host
		{
			get
			{
				return _path_host;
			}
			set
			{
				_path_host = value;
			}
		}
		/// <summary>
		/// path_port is kept as the int received. No check against the valid port range happens
		/// here.
		/// </summary>
		private int _path_port;
		[ProtoMember(4, IsRequired = true, Name = @"path_port", DataFormat = DataFormat.TwosComplement)]
		public int path_port
		{
			get
			{
				return _path_port;
			}
			set
			{
				_path_port = value;
			}
		}
		private int _node_path;
		[ProtoMember(5, IsRequired = true, Name = @"node_path", DataFormat = DataFormat.TwosComplement)]
		public int node_path
		{
			get
			{
				return _node_path;
			}
			set
			{
				_node_path = value;
			}
		}

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
