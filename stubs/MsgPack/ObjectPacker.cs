// Stands in for the MsgPack ObjectPacker: hands on to the MessagePack package's contractless resolver.
using System;
using MessagePack;
using MessagePack.Resolvers;

namespace MsgPack
{
	public class ObjectPacker
	{
		static readonly MessagePackSerializerOptions Options = MessagePackSerializerOptions.Standard.WithResolver(ContractlessStandardResolver.Instance);

		public byte[] Pack(object value)
		{
			return MessagePackSerializer.Serialize(value == null ? typeof(object) : value.GetType(), value, Options);
		}

		public object Unpack(Type type, byte[] bytes)
		{
			return MessagePackSerializer.Deserialize(type, bytes, Options);
		}
	}
}
