/*
 * Bit-flag enums for table creation and SQLite open modes, combined with bitwise OR; for example,
 * AllImplicit (3) is ImplicitPK | ImplicitIndex.
 */
using System;

namespace SqlCipher4Unity3D
{
    [Flags]
    public enum CreateFlags
    {
        None = 0,
        ImplicitPK = 1,
        ImplicitIndex = 2,
        AllImplicit = 3,
        AutoIncPK = 4,
    }

    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 1,
        ReadWrite = 2,
        Create = 4,
        NoMutex = 0x8000,
        FullMutex = 0x10000,
        SharedCache = 0x20000,
        PrivateCache = 0x40000,
        ProtectionComplete = 0x00100000,
        ProtectionCompleteUnlessOpen = 0x00200000,
        /// <summary>
        /// 0x00300000 equals ProtectionComplete | ProtectionCompleteUnlessOpen, so the protection
        /// values act as one field, and HasFlag(ProtectionComplete) is also true for this value.
        /// </summary>
        ProtectionCompleteUntilFirstUserAuthentication = 0x00300000,
        ProtectionNone = 0x00400000,
    }
}
