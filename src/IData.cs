/*
 * Declares two byte-backed enums and a partial interface whose one member here takes a single
 * string line.
 */
namespace StructLibrary
{
    public enum EDir : byte { Set, Get, Ack };
    public enum EInOut : byte { In, Out, Speaker };

    public partial interface IData
    {
        void FromString(string line);
    }
}
