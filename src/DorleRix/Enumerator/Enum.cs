/*
 * Declares request verbs and drive choices; inside this namespace, the empty Enum class hides
 * System.Enum.
 */
using System;

namespace DorleRix.Enumerator
{
    public class Enum
    {
    }

    public enum Verb
    {
        GET, POST
    }

    public enum DriveSelection
    {
        MyDrive, MyFolder
    }
}
