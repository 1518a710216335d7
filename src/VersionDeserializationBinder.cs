/*
 * Lets BinaryFormatter rebuild only VldSaveData: the type name from the stream is resolved in the
 * running assembly, whatever assembly name was recorded, and any other type throws
 * SerializationException.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

public sealed class VersionDeserializationBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (!String.IsNullOrEmpty(assemblyName) && !String.IsNullOrEmpty(typeName))
        {
            assemblyName = Assembly.GetExecutingAssembly().FullName;
            // The following line of code returns the type.
            Type typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
            // Only save data may be read back
            if (typeToDeserialize != typeof(VldSaveData))
            {
                throw new SerializationException("Unexpected type in save data: " + typeName);
            }
            return typeToDeserialize;
        }
        // Empty names return null, which leaves the formatter to its default lookup.
        return null;
    }
}
