/*
 * Request with a required long version_code and an int image_type as fields 1 and 2. Both are
 * written even at zero, and the long version field holds values beyond the 32-bit range.
 */
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"AskServerPathRequest")]
	public class AskServerPathRequest : IExtensible
	{
		
		
		
		private long _version_code;
		[ProtoMember(1, IsRequired = true, Name = @"version_code", DataFormat = DataFormat.TwosComplement)]
		public long version_code
		{
			get
			{
				return _version_code;
			}
			set
			{
				_version_code = value;
			}
		}
		private int _image_type;
		[ProtoMember(2, IsRequired = true, Name = @"image_type", DataFormat = DataFormat.TwosComplement)]
		public int image_type
		{
			get
			{
				return _image_type;
			}
			set
			{
				_image_type = value;
			}
		}

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
