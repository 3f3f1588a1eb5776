// Stand-in for the Unity engine (UnityEngine.Serialization): the process-wide serialized-state reader, writer and remapper that scripts' Unity_Serialize/Unity_Deserialize/Unity_RemapPPtrs go through.
using System.Collections.Generic;

namespace UnityEngine
{
    public interface ISerializedStateReader
    {
        void Align();
        byte ReadByte();
        int ReadInt32();
        float ReadSingle();
        double ReadDouble();
        bool ReadBoolean();
        string ReadString();
        object ReadUnityEngineObject();
        object ReadGUIStyle();
        object ReadRectOffset();
        object ReadAnimationCurve();
        object ReadGradient();
        byte[] ReadArrayOfByte();
        List<byte> ReadListOfByte();
    }

    public interface ISerializedStateWriter
    {
        void Align();
        void WriteByte(byte value);
        void WriteInt32(int value);
        void WriteSingle(float value);
        void WriteDouble(double value);
        void WriteBoolean(bool value);
        void WriteString(string value);
        void WriteUnityEngineObject(object value);
        void WriteGUIStyle(object value);
        void WriteRectOffset(object value);
        void WriteAnimationCurve(object value);
        void WriteGradient(object value);
        void WriteArrayOfByte(byte[] value);
        void WriteListOfByte(List<byte> value);
    }

    public interface IPPtrRemapper
    {
        object GetNewInstanceToReplaceOldInstance(object value);
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>
    /// Instance is whatever the player installed last through SetInstance, null before that.
    /// </summary>
    public static class SerializedStateReader
    {
        public static ISerializedStateReader Instance { get; private set; }

        public static void SetInstance(ISerializedStateReader reader)
        {
            Instance = reader;
        }
    }

    public static class SerializedStateWriter
    {
        public static ISerializedStateWriter Instance { get; private set; }

        public static void SetInstance(ISerializedStateWriter writer)
        {
            Instance = writer;
        }
    }

    public static class PPtrRemapper
    {
        public static IPPtrRemapper Instance { get; private set; }

        public static void SetInstance(IPPtrRemapper remapper)
        {
            Instance = remapper;
        }
    }
}
