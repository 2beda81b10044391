/*
 * Static helpers that work on native objects through fixed byte offsets instead of declared
 * fields. Text records keep their characters inline or behind a heap pointer at byte 0, chosen by
 * the capacity at byte 20, with the length at byte 16. Node-based containers keep a head node at
 * byte 4 and a count at byte 8, with payloads starting 12 bytes into each node. Other helpers
 * cover a six-slot switch counter, a base-128 length prefix, packed BCD digits, a polling wait on
 * a flag byte and wrappers for the C runtime's 64-bit time functions.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace libFenviviaRecvForm
{
    internal unsafe partial class Module1
    {
        /// <summary>
        /// The object at a holds a pointer to a block at byte 4. This returns the address of the
        /// node-pointer slot at byte 8 of that block, so a caller can read or overwrite that slot
        /// in place.
        /// </summary>
        internal static unsafe std.ij._Node** ayl(std.ia* a)
        {
            return (std.ij._Node**)(*(byte**)((byte*)a + 4) + 8);
        }

        /// <summary>
        /// Same block as ayl, but returns the node-pointer slot at byte 4 of it.
        /// </summary>
        internal static unsafe std.ij._Node** aym(std.ia* a)
        {
            return (std.ij._Node**)(*(byte**)((byte*)a + 4) + 4);
        }

        /// <summary>
        /// Node payloads begin 12 bytes past the node start; azq, azl, azr, bhy and bic use the
        /// same offset.
        /// </summary>
        internal static unsafe std.ik* ayo(std.ij._Node* _Pnode)
        {
            return (std.ik*)((byte*)_Pnode + 12);
        }

        /// <summary>
        /// Returns a unchanged; _Parg is not read.
        /// </summary>
        internal static unsafe std.il* ayr(std.il* a, std.at _Parg)
        {
            return a;
        }

        /// <summary>
        /// Stores _Pnode in the first word of a; _Plist is accepted but not stored.
        /// </summary>
        internal static unsafe std.hw* ays(std.hw* a, std.ij._Node* _Pnode, std.ig* _Plist)
        {
            *(std.ij._Node**)a = _Pnode;
            return a;
        }

        /// <summary>
        /// The object at a keeps its node pointer at byte 0, the same layout that ayt and ayu use
        /// for std.im, so ayv can handle it through that cast.
        /// </summary>
        internal static unsafe std.hw* ayg(std.hw* a)
        {
            ayv((std.im*)a);
            return a;
        }

        /// <summary>
        /// Reads the node pointer stored at byte 0.
        /// </summary>
        internal static unsafe std.ij._Node* ayt(std.im* a)
        {
            return *(std.ij._Node**)a;
        }

        /// <summary>
        /// Overwrites the node pointer at byte 0 and ignores _Plist.
        /// </summary>
        internal static unsafe std.im* ayu(std.im* a, std.ij._Node* _Pnode, std.ig* _Plist)
        {
            *(std.ij._Node**)a = _Pnode;
            return a;
        }

        /// <summary>
        /// Returns true when _Left orders before _Right. The right text's characters sit behind a
        /// heap pointer at byte 0 when its capacity at byte 20 is 16 or more; otherwise they are
        /// stored inline starting at _Right itself. For example, capacity 15 means inline. All of
        /// _Left, from offset 0 for the length at byte 16, is compared through axf, and only a
        /// negative result counts as less.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool aza(std.br* _Left, std.br* _Right)
        {
            sbyte* _Right_cstr;
            uint _Right_size = *(uint*)((byte*)_Right + 16);

            _Right_cstr = (16 <= *(uint*)((byte*)_Right + 20)) ? *(sbyte**)_Right : (sbyte*)_Right;
            return (((byte)(axf(_Left, 0, *(uint*)((byte*)_Left + 16), _Right_cstr, _Right_size) < 0 ? 1 : 0)) != 0);
        }

        /// <summary>
        /// Exchanges the two single bytes pointed to.
        /// </summary>
        internal static unsafe void azb(sbyte* _Left, sbyte* _Right)
        {
            sbyte _Tmp;
            _Tmp = *_Left;
            *_Left = *_Right;
            *_Right = _Tmp;
        }

        internal static unsafe std.ik* azc(std.ik* _Val)
        {
            return (std.ik*)_Val;
        }

        /// <summary>
        /// Clears the text record at _Pdest, and _Alval is not used. The capacity test has to come
        /// before the reset, because it decides whether byte 0 holds a heap pointer that must be
        /// released. Afterwards, capacity 15, length 0 and a zero first byte leave an empty inline
        /// buffer. azg, azi, azk, azx, bdu, bdw, bfr, bgf and gg repeat these steps for their own
        /// types.
        /// </summary>
        internal static unsafe void azd(std.ib* _Alval, std.ik* _Pdest)
        {
            uint* _Cap = (uint*)((byte*)_Pdest + 20);
            if (16 <= *_Cap)
            {
                delete(*(void**)_Pdest);
            }

            *_Cap = 15;
            *(uint*)((byte*)_Pdest + 16) = 0;
            *(sbyte*)_Pdest = 0;
        }

        /// <summary>
        /// Returns a; b is ignored.
        /// </summary>
        internal static unsafe std.ii* aze(std.ii* a, std.ib* b)
        {
            return a;
        }

        /// <summary>
        /// Same reset as azd, for an std.ik.
        /// </summary>
        internal static unsafe void azg(std.ik* a)
        {
            uint* _Cap = (uint*)((byte*)a + 20);
            if (16 <= *_Cap)
            {
                delete(*(void**)a);
            }

            *_Cap = 15;
            *(uint*)((byte*)a + 16) = 0;
            *(sbyte*)a = 0;
        }

        /// <summary>
        /// Tears the platform object down through bdx, then frees its memory only when bit 0 of b
        /// is set. With b = 0 the object is cleaned up but its storage stays with the caller.
        /// </summary>
        internal static unsafe void* azh(libFenviviaRecvForm.FenviviaRecvPlatform* a, uint b)
        {
            bdx(a);
            if ((b & 1) != 0)
            {
                delete((void*)a);
            }

            return a;
        }

        /// <summary>
        /// Same reset as azd.
        /// </summary>
        internal static unsafe void azi(std.io* a)
        {
            uint* _Cap = (uint*)((byte*)a + 20);
            if (16 <= *_Cap)
            {
                delete(*(void**)a);
            }

            *_Cap = 15;
            *(uint*)((byte*)a + 16) = 0;
            *(sbyte*)a = 0;
        }

        /// <summary>
        /// Same reset as azd; a is not used.
        /// </summary>
        internal static unsafe void azk(std.ib* a, std.ik* _Ptr)
        {
            uint* _Cap = (uint*)((byte*)_Ptr + 20);
            if (16 <= *_Cap)
            {
                delete(*(void**)_Ptr);
            }

            *_Cap = 15;
            *(uint*)((byte*)_Ptr + 16) = 0;
            *(sbyte*)_Ptr = 0;
        }

        /// <summary>
        /// Makes the position at a hold no node.
        /// </summary>
        internal static unsafe std.ih* ayf(std.ih* a)
        {
            *(void**)a = null;
            return a;
        }

        /// <summary>
        /// Returns the payload 12 bytes into the node held at byte 0 of a; a must not be empty.
        /// </summary>
        internal static unsafe std.ik* azl(std.ih* a)
        {
            return (std.ik*)(*(byte**)a + 12);
        }

        /// <summary>
        /// Same delegation as ayg, for a different position type with the same byte-0 node layout.
        /// </summary>
        internal static unsafe std.ih* azm(std.ih* a)
        {
            ayv((std.im*)a);
            return a;
        }

        /// <summary>
        /// Sets a null node pointer and a zero flag byte at byte 4.
        /// </summary>
        internal static unsafe std.iq* azn(std.iq* a)
        {
            *(void**)a = null;
            *((byte*)a + 4) = 0;
            return a;
        }

        /// <summary>
        /// Stores the node that azt finds for _Keyval into b and returns b.
        /// </summary>
        internal static unsafe std.ih* azp(std.ia* a, std.ih* b, std.br* _Keyval)
        {
            *(std.ij._Node**)b = azt(a, _Keyval);
            return b;
        }

        /// <summary>
        /// Key payload at byte 12 of the node.
        /// </summary>
        internal static unsafe std.br* azq(std.ij._Node* _Pnode)
        {
            return (std.br*)((byte*)_Pnode + 12);
        }

        /// <summary>
        /// Overload that starts the position with no node.
        /// </summary>
        internal static unsafe std.hw* ays(std.hw* a)
        {
            *(void**)a = null;
            return a;
        }

        /// <summary>
        /// Payload of the node held at byte 0 of a.
        /// </summary>
        internal static unsafe std.ik* azr(std.hw* a)
        {
            return (std.ik*)(*(byte**)a + 12);
        }

        /// <summary>
        /// Same null-plus-zero-flag setup as azn.
        /// </summary>
        internal static unsafe std.ir* azs(std.ir* a)
        {
            *(void**)a = null;
            *((byte*)a + 4) = 0;
            return a;
        }

        /// <summary>
        /// Overload of ayu that sets the node pointer to null.
        /// </summary>
        internal static unsafe std.im* ayu(std.im* a)
        {
            *(void**)a = null;
            return a;
        }

        /// <summary>
        /// Works out a value from a and _Val through ban, then has bac fill b with it, passing
        /// false, and returns b.
        /// </summary>
        internal static unsafe std.iq* azv(std.ia* a, std.iq* b, std.ik* _Val)
        {
            bac(a, b, ban((std.ig*)a, _Val), false);
            return b;
        }

        /// <summary>
        /// Identity pass-through; the functions at 226, 231, 282 to 294, 302 to 329 return their
        /// argument unchanged in the same way.
        /// </summary>
        internal static unsafe sbyte* azw(sbyte* _Arg)
        {
            return _Arg;
        }

        internal static unsafe void azx(std.ik* _Ptr)
        {
            uint* _Cap = (uint*)((byte*)_Ptr + 20);
            if (16 <= *_Cap)
            {
                delete(*(void**)_Ptr);
            }

            *_Cap = 15;
            *(uint*)((byte*)_Ptr + 16) = 0;
            *(sbyte*)_Ptr = 0;
        }

        internal static unsafe std.ih* azy(std.ih* _Arg)
        {
            return _Arg;
        }

        internal static unsafe bool* azz(bool* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Reinterprets the record as std.br, relying on both having the text layout used across
        /// this file.
        /// </summary>
        internal static unsafe std.br* baa(std.ik* _Val)
        {
            return (std.br*)_Val;
        }

        /// <summary>
        /// Resets the text as azd does, then frees the record's own memory when bit 0 of b is set.
        /// </summary>
        internal static unsafe void* bab(std.ik* a, uint b)
        {
            uint* _Cap = (uint*)((byte*)a + 20);
            if (16 <= *_Cap)
            {
                delete(*(void**)a);
            }

            *_Cap = 15;
            *(uint*)((byte*)a + 16) = 0;
            *(sbyte*)a = 0;
            if ((b & 1) != 0)
            {
                delete((void*)a);
            }

            return a;
        }

        /// <summary>
        /// Hands a to bai through the std.im cast, which depends on the node pointer being at byte
        /// 0.
        /// </summary>
        internal static unsafe std.ih* bae(std.ih* a)
        {
            bai((std.im*)a);
            return a;
        }

        /// <summary>
        /// Returns the fixed value 134217727 whatever a holds; bah does the same.
        /// </summary>
        internal static unsafe uint baf(std.ia* a)
        {
            return 134217727;
        }

        /// <summary>
        /// Same bai delegation as bae.
        /// </summary>
        internal static unsafe std.hw* bag(std.hw* a)
        {
            bai((std.im*)a);
            return a;
        }

        internal static unsafe uint bah(std.ib* a)
        {
            return 134217727;
        }

        internal static unsafe std.br* baj(std.br* _Arg)
        {
            return _Arg;
        }

        internal static unsafe libFenviviaRecvForm.FenviviaRecvPlatform** bak(libFenviviaRecvForm.FenviviaRecvPlatform** _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.ik* bam(std.ik* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Forwards all three arguments unchanged to bau.
        /// </summary>
        internal static unsafe void baq(std.ib* _Alval, std.ik* _Pdest, std.ik* _Src)
        {
            bau(_Alval, _Pdest, _Src);
        }

        internal static unsafe std.ih* bar(std.ih* _Arg)
        {
            return _Arg;
        }

        internal static unsafe bool* bas(bool* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.br* bax(std.br* _Arg)
        {
            return _Arg;
        }

        internal static unsafe libFenviviaRecvForm.FenviviaRecvPlatform** bay(libFenviviaRecvForm.FenviviaRecvPlatform** _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.br* baz(std.br* _Arg)
        {
            return _Arg;
        }

        internal static unsafe libFenviviaRecvForm.FenviviaRecvPlatform** bba(libFenviviaRecvForm.FenviviaRecvPlatform** _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Forwards to dcg.
        /// </summary>
        internal static unsafe sbyte* strchr(sbyte* _Str, int _Ch)
        {
            return dcg(_Str, _Ch);
        }

        /// <summary>
        /// Looks for the byte *_Ch within the first _Count bytes at _First through memchr and
        /// returns its address, or null when it does not occur.
        /// </summary>
        internal static unsafe sbyte* bbb(sbyte* _First, uint _Count, sbyte* _Ch)
        {
            return (sbyte*)memchr((void*)_First, *_Ch, _Count);
        }

        /// <summary>
        /// Compares one byte from each pointer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool bbc(sbyte* _Left, sbyte* _Right)
        {
            return (((byte)(*_Left == *_Right ? 1 : 0)) != 0);
        }

        /// <summary>
        /// Wraps _gmtime64, which turns a 64-bit time into broken-down UTC time.
        /// </summary>
        internal static unsafe tm* bbd(long* _Time)
        {
            return _gmtime64(_Time);
        }

        /// <summary>
        /// Wraps _mktime64, which reads *_Tm as local time and returns the 64-bit time.
        /// </summary>
        internal static unsafe long bbe(tm* _Tm)
        {
            return _mktime64(_Tm);
        }

        /// <summary>
        /// Wraps _time64, which returns the current time and also stores it in *_Time when that
        /// pointer is not null.
        /// </summary>
        internal static unsafe long bbf(long* _Time)
        {
            return _time64(_Time);
        }

        /// <summary>
        /// Sets the flag byte at offset 37; bbh reads it back, and bdi waits for the same offset on
        /// its parameter.
        /// </summary>
        internal static unsafe void bbg(libFenviviaRecvForm.sRequestData* a)
        {
            *((byte*)a + 37) = 1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool bbh(libFenviviaRecvForm.sRequestData* a)
        {
            return *((byte*)a + 37) != 0;
        }

        /// <summary>
        /// bbo, bbp, bbv and the other one-line bd-prefixed wrappers below cast their argument and
        /// forward it to a single other member.
        /// </summary>
        internal static unsafe void bbo(std.ce* a)
        {
            bhs((std.dg*)a);
        }

        internal static unsafe void bbp(std.cf* a)
        {
            bhk((std.de*)a);
        }

        /// <summary>
        /// Zeroes the six int slots that bbs updates, leaving every slot off with no references.
        /// </summary>
        internal static unsafe libFenviviaRecvForm.sAccSubGoods* bbq(libFenviviaRecvForm.sAccSubGoods* a)
        {
            ((int*)a)[0] = 0;
            ((int*)a)[1] = 0;
            ((int*)a)[2] = 0;
            ((int*)a)[3] = 0;
            ((int*)a)[4] = 0;
            ((int*)a)[5] = 0;
            return a;
        }

        /// <summary>
        /// Updates six int slots at a and returns how many slots changed state, marking each
        /// changed slot in bExe. bExe is only set to true, never cleared, so the caller supplies a
        /// zeroed six-entry array. When iType is 10 or more, only its last decimal digit picks the
        /// slot. iType from 10 to 15 takes the switch path below; every other value, including
        /// negative ones, takes the counting loop.
        /// </summary>
        internal static unsafe uint bbs(libFenviviaRecvForm.sAccSubGoods* a, int iType, bool* bExe, [MarshalAs(UnmanagedType.U1)] bool bInverter)
        {
            int* iN = (int*)a;
            uint wCnt = 0;
            int _iType;
            int n;
            if (iType >= 10)
            {
                _iType = iType - iType / 10 * 10;
            }
            else
            {
                _iType = iType;
            }

            // Switch path: each slot is simply 0 or 1. Digit 0 stands for every slot; otherwise
            // only that slot is touched.
            if ((uint)(iType - 10) <= 5)
            {
                bool t = false;
                if (_iType == 0)
                {
                    t = true;
                }

                if (!bInverter)
                {
                    if (t)
                    {
                        // When slot 0 is already on, the call does nothing and returns 0, even if
                        // other slots are still off.
                        if (iN[_iType] == 1)
                        {
                            return 0;
                        }

                        // Turns all six on, counting and marking only those that were off.
                        for (int m = 0; m < 6; m++)
                        {
                            if (iN[m] == 0)
                            {
                                wCnt++;
                                bExe[m] = true;
                            }

                            iN[m] = 1;
                        }

                        return wCnt;
                    }
                    else
                    {
                        if (iN[_iType] == 1)
                        {
                            return 0;
                        }

                        bExe[_iType] = true;
                        iN[_iType] = 1;
                        return 1;
                    }
                }
                else
                {
                    // Clearing with digit 0 turns all six off, counting and marking only those
                    // that were on.
                    if (t)
                    {
                        for (int m = 0; m < 6; m++)
                        {
                            if (iN[m] == 1)
                            {
                                wCnt++;
                                bExe[m] = true;
                            }

                            iN[m] = 0;
                        }

                        return wCnt;
                    }
                    else
                    {
                        // Clearing a single slot also clears slot 0 when it is on, so this returns
                        // 2 instead of 1 in that case.
                        if (iN[_iType] == 0)
                        {
                            return 0;
                        }

                        if (iN[0] == 1)
                        {
                            wCnt = 1;
                            bExe[0] = true;
                            iN[0] = 0;
                        }

                        bExe[_iType] = true;
                        iN[_iType] = 0;
                        return wCnt + 1;
                    }
                }
            }

            // Counting path: digit 0 touches all slots; otherwise slots 0 and 1 plus slot digit+1.
            // For example, iType 2 touches slots 0, 1 and 3, while digit 5 reaches only 0 and 1,
            // because slot 6 is outside the loop.
            for (n = 0; n < 6; n++)
            {
                if (0 == _iType || n < 2 || n == _iType + 1)
                {
                    if (!bInverter)
                    {
                        // Slots 0 and 1 keep real reference counts, but slots 2 to 5 are pulled
                        // back to 1. From zero, bbs(2,false) returns 3 and marks 0, 1 and 3. A
                        // second call returns 0 with slots 0 and 1 at 2. A later bbs(2,true) then
                        // returns 1, turning off only slot 3.
                        iN[n]++;
                        if (iN[n] == 1)
                        {
                            wCnt++;
                            bExe[n] = true;
                        }
                        else if (n >= 2)
                        {
                            iN[n] = 1;
                        }
                    }
                    else
                    {
                        // A slot counts as changed only when its count reaches exactly 0.
                        iN[n]--;
                        if (iN[n] == 0)
                        {
                            bExe[n] = true;
                            wCnt++;
                        }
                    }
                }
            }

            return wCnt;
        }

        internal static unsafe void bbv(std.cg* a)
        {
            bif((std.dk*)a);
        }

        /// <summary>
        /// Frees the byte buffer at byte 8 only when the ownership flag at byte 12 is set; the
        /// decoding constructor clears that flag.
        /// </summary>
        internal static unsafe void bbw(libFenviviaRecvForm.sDynaSizeBuf* a)
        {
            if (*((byte*)a + 12) != 0)
            {
                free(*(void**)((byte*)a + 8));
            }
        }

        /// <summary>
        /// Encodes size_ into an owned buffer, 7 bits per byte with the lowest group first and bit
        /// 7 marking that more bytes follow. The layout is value at byte 0, encoded length at 4,
        /// buffer at 8 and ownership flag at 12. For example, 300 becomes 0xAC then 0x02, with
        /// length 2 in a 3-byte allocation (300/128+1).
        /// </summary>
        internal static unsafe libFenviviaRecvForm.sDynaSizeBuf* bbx(libFenviviaRecvForm.sDynaSizeBuf* a, uint size_)
        {
            *(int*)((byte*)a + 4) = 0;
            *((byte*)a + 12) = 1;
            *(int*)a = (int)size_;
            byte* ptr = (byte*)malloc(size_ / 128 + 1);
            *(byte**)((byte*)a + 8) = ptr;
            // Zero still takes one byte, a single 0x00, so the encoded length is 1.
            if (size_ == 0)
            {
                ptr[0] = 0;
                *(int*)((byte*)a + 4) = 1;
                *(int*)a = 0;
            }
            else
            {
                uint j = 0;
                do
                {
                    byte _value = (byte)(size_ & 127);
                    size_ = size_ >> 7;
                    if (size_ != 0)
                    {
                        _value |= 128;
                    }

                    ptr[j] = _value;
                    j++;
                }
                while (size_ != 0);

                *(int*)((byte*)a + 4) = (int)j;
            }

            return a;
        }

        /// <summary>
        /// Decodes a value from the borrowed bytes at ptr_ and does not take ownership of them.
        /// Byte 4 ends up as the number of bytes consumed.
        /// </summary>
        internal static unsafe libFenviviaRecvForm.sDynaSizeBuf* bbx(libFenviviaRecvForm.sDynaSizeBuf* a, uint* size_, sbyte* ptr_)
        {
            int* pPos = (int*)((byte*)a + 4);
            *((byte*)a + 12) = 0;
            *pPos = 0;
            uint sum = 0;
            uint n = 1;
            byte _value;
            uint i;
            uint iLen = *size_;
            if (0 < iLen)
            {
                do
                {
                    i = (uint)*pPos;
                    _value = (byte)ptr_[i];
                    *pPos = (int)i + 1;
                    // Each group is weighted by 128 to the power of its position: 0xAC, 0x02 gives
                    // 44 + 2*128 = 300 and a position of 2.
                    sum += (uint)(_value & 127) * n;
                    n *= 128;
                }
                while ((_value & 128) != 0 && (uint)*pPos < iLen);

                // The value at byte 0 is written only when a byte without bit 7 ends the number.
                // An empty input, or one that runs out while bit 7 is still set, leaves it
                // unchanged.
                if ((_value & 128) == 0)
                {
                    *(int*)a = (int)sum;
                }
            }

            return a;
        }

        /// <summary>
        /// Packs 0 to 99 as two decimal digits in one byte by adding 6 for each ten: 47 gives
        /// 4*6+47 = 71, which is 0x47. Values outside that range, including negative ones through
        /// the unsigned cast, leave *pBCD untouched. a is not used.
        /// </summary>
        internal static unsafe void bby(libFenviviaRecvForm.sBCDBuf* a, int value, byte* pBCD)
        {
            if ((uint)value <= 99)
            {
                int iValue = value / 10;
                pBCD[0] = (byte)(iValue * 6 + value);
            }
        }

        internal static unsafe libFenviviaRecvForm.sBCDBuf* bbz(libFenviviaRecvForm.sBCDBuf* a)
        {
            *(int*)a = 0;
            return a;
        }

        /// <summary>
        /// Reads iLen packed bytes, most significant first, appending two decimal digits per byte:
        /// 0x12, 0x34 gives 12 and then 1234.
        /// </summary>
        internal static unsafe libFenviviaRecvForm.sBCDBuf* bbz(libFenviviaRecvForm.sBCDBuf* a, void* vBuf, int iLen)
        {
            *(int*)a = 0;
            byte* p = (byte*)vBuf;
            int i = 0;
            if (0 < iLen)
            {
                do
                {
                    byte b = p[i];
                    int last = b & 0xF;
                    // Any nibble above 9 resets the whole result to 0 and stops decoding.
                    if ((uint)last > 9)
                    {
                        *(int*)a = 0;
                        break;
                    }

                    int first = (b >> 4);
                    if ((uint)first > 9)
                    {
                        *(int*)a = 0;
                        break;
                    }

                    int _value = first * 10 + last;
                    *(int*)a = *(int*)a * 100 + _value;
                    i++;
                }
                while (i < iLen);
            }

            return a;
        }

        /// <summary>
        /// Decodes one packed byte into *pOut. It returns false and leaves *pOut unchanged when
        /// either nibble is above 9.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool bca(libFenviviaRecvForm.sBCDBuf* a, byte* pBCD, int* pOut)
        {
            int nFirst;
            int nLast;

            byte bcd = *pBCD;
            nLast = (bcd & 0xF);
            if ((uint)nLast <= 9)
            {
                nFirst = (bcd >> 4);
                if ((uint)nFirst <= 9)
                {
                    *pOut = nFirst * 10 + nLast;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Stores the two header bytes at bytes 0 and 1 and starts the length field at byte 8 at
        /// zero.
        /// </summary>
        internal static unsafe libFenviviaRecvForm._FenviviaSendBuf* bcb(libFenviviaRecvForm._FenviviaSendBuf* a, byte ucHd, byte ucCd)
        {
            *(byte*)a = ucHd;
            *((byte*)a + 1) = ucCd;
            *(int*)((byte*)a + 8) = 0;
            return a;
        }

        /// <summary>
        /// Total size is the length field plus 5, so a length of 10 gives 15.
        /// </summary>
        internal static unsafe uint bci(libFenviviaRecvForm._FenviviaSendBuf* a)
        {
            return (uint)(*(int*)((byte*)a + 8) + 5);
        }

        /// <summary>
        /// True when the int at byte 264 equals 6; bcn below tests the same field for 4.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool bcm(libFenviviaRecvForm.FenviviaRecvPlatform* a)
        {
            return *(int*)((byte*)a + 264) == 6;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool bcn(libFenviviaRecvForm.FenviviaRecvPlatform* a)
        {
            return (((byte)(*(int*)((byte*)a + 264) == 4 ? 1 : 0)) != 0);
        }

        /// <summary>
        /// Reads one length-prefixed field: an unsigned byte length at *sSeek, then that many bytes
        /// copied into Data through ast. *sSeek then moves past both, so a start of 5 with length 3
        /// copies bytes 6 to 8 and leaves *sSeek at 9.
        /// </summary>
        internal static unsafe void bcq(libFenviviaRecvForm._Mdcs_Response_* a, sbyte* ccD, uint* sSeek, std.br* Data)
        {
            uint len = *sSeek;
            byte dataLen = (byte)ccD[len];
            *sSeek = len + 1;
            ast(Data, &ccD[len + 1], dataLen);
            *sSeek = *sSeek + dataLen;
        }

        /// <summary>
        /// Blocks until the flag byte at offset 37 of param becomes nonzero or the retry limit runs
        /// out, and reports nothing; the caller has to check the flag itself.
        /// </summary>
        internal static unsafe void bdi(void* param)
        {
            int wCndChk = 0;
            int iRetryCount = 0;
            while (*((byte*)param + 37) == 0)
            {
                Sleep(10);
                // 101 sleeps of 10 ms pass before each retry is counted. A limit of 3 at byte 32
                // ends the wait after 303 sleeps, about 3 seconds, and a limit of 0 or less ends
                // it after the first 101.
                if (wCndChk++ < 100)
                {
                    continue;
                }

                iRetryCount++;
                if (iRetryCount >= *(int*)((byte*)param + 32))
                {
                    break;
                }

                wCndChk = 0;
            }
        }

        internal static unsafe void bdm(std.kk* a)
        {
            bim((std.lh*)a);
        }

        internal static unsafe void bdo(std.km* a)
        {
            biz((std.lk*)a);
        }

        internal static unsafe void bdp(std.kn* a)
        {
            bjg((std.ll*)a);
        }

        internal static unsafe void bdq(std.ko* a)
        {
            bjl((std.lm*)a);
        }

        internal static unsafe void bdr(std.kp* a)
        {
            bjr((std.lo*)a);
        }

        internal static unsafe void bds(std.kq* a)
        {
            bjx((std.lq*)a);
        }

        internal static unsafe void bdt(std.kr* a)
        {
            bdv((std.kt*)a);
        }

        internal static unsafe void bdu(std.ks* a)
        {
            uint* _Cap = (uint*)((byte*)a + 20);
            if (16 <= *_Cap)
            {
                delete(*(void**)a);
            }

            *_Cap = 15;
            *(uint*)((byte*)a + 16) = 0;
            *(sbyte*)a = 0;
        }

        internal static unsafe void bdw(std.ku* a)
        {
            uint* _Cap = (uint*)((byte*)a + 20);
            if (16 <= *_Cap)
            {
                delete(*(void**)a);
            }

            *_Cap = 15;
            *(uint*)((byte*)a + 16) = 0;
            *(sbyte*)a = 0;
        }

        /// <summary>
        /// Returns 0 without reading a.
        /// </summary>
        internal static unsafe int bdy(libFenviviaRecvForm.FenviviaRecvPlatform* a)
        {
            return 0;
        }

        internal static unsafe void bec(std.kv* a)
        {
            bed((std.kw*)a);
        }

        /// <summary>
        /// Same teardown and conditional free as azh, using bej on a subData.
        /// </summary>
        internal static unsafe void* bei(libFenviviaRecvForm.subData* a, uint b)
        {
            bej(a);
            if ((b & 1) != 0)
            {
                delete((void*)a);
            }

            return a;
        }

        /// <summary>
        /// Takes no action; bfl, bfm, bfn, bfo and bfv are also empty, so whatever is passed to
        /// them is ignored.
        /// </summary>
        internal static unsafe void bfk(libFenviviaRecvForm.FenviviaRecvPlatform* a, void* Response_)
        {
        }

        internal static unsafe void bfl(libFenviviaRecvForm.FenviviaRecvPlatform* a, void* Response_)
        {
        }

        internal static unsafe void bfm(libFenviviaRecvForm.FenviviaRecvPlatform* a, void* Response_)
        {
        }

        internal static unsafe void bfn(libFenviviaRecvForm.FenviviaRecvPlatform* a, void* Response_)
        {
        }

        internal static unsafe void bfo(libFenviviaRecvForm.FenviviaRecvPlatform* a, void* Response_)
        {
        }

        internal static unsafe void bfr(libFenviviaRecvForm.RouterInfo* a)
        {
            uint* _Cap = (uint*)((byte*)a + 20);
            if (16 <= *_Cap)
            {
                delete(*(void**)a);
            }

            *_Cap = 15;
            *(uint*)((byte*)a + 16) = 0;
            *(sbyte*)a = 0;
        }

        internal static unsafe void bfv(libFenviviaRecvForm.FenviviaRecvPlatform* a, int iPacket, uint stLen)
        {
        }

        /// <summary>
        /// Passes the sRequestData stored 4 bytes into a to bbn; bgd does the same for its own
        /// type.
        /// </summary>
        internal static unsafe void bgc(std.ld* a)
        {
            bbn((libFenviviaRecvForm.sRequestData*)((byte*)a + 4));
        }

        internal static unsafe void bgd(std.le* a)
        {
            bbn((libFenviviaRecvForm.sRequestData*)((byte*)a + 4));
        }

        internal static unsafe void bgf(std.lf* a)
        {
            uint* _Cap = (uint*)((byte*)a + 20);
            if (16 <= *_Cap)
            {
                delete(*(void**)a);
            }

            *_Cap = 15;
            *(uint*)((byte*)a + 16) = 0;
            *(sbyte*)a = 0;
        }

        internal static unsafe void bgg(std.lg* a)
        {
            uint* _Cap = (uint*)((byte*)a + 20);
            if (16 <= *_Cap)
            {
                delete(*(void**)a);
            }

            *_Cap = 15;
            *(uint*)((byte*)a + 16) = 0;
            *(sbyte*)a = 0;
        }

        /// <summary>
        /// Starts a as an empty inline text before copying _Right into it with dcd, so dcd always
        /// sees a valid target. dcc skips this step and suits an a that is already initialized.
        /// </summary>
        internal static unsafe std.br* dcb(std.br* a, std.br* _Right)
        {
            *(uint*)((byte*)a + 20) = 15;
            *(uint*)((byte*)a + 16) = 0;
            *(sbyte*)a = 0;
            dcd(a, _Right);
            return a;
        }

        internal static unsafe std.br* dcc(std.br* a, std.br* _Right)
        {
            return dcd(a, _Right);
        }

        /// <summary>
        /// Measures the zero-terminated _Ptr, then appends that many bytes through ast; an empty
        /// string gives a count of 0.
        /// </summary>
        internal static unsafe std.br* ase(std.br* a, sbyte* _Ptr)
        {
            sbyte* _Next = _Ptr;
            if (*_Ptr != 0)
            {
                do
                {
                    _Next = &_Next[1];
                }
                while (*_Next != 0);
            }

            uint _Count = (uint)((byte*)_Next - (byte*)_Ptr);
            return ast(a, _Ptr, _Count);
        }

        /// <summary>
        /// Length field at byte 16.
        /// </summary>
        internal static unsafe uint bgw(std.br* a)
        {
            return *(uint*)((byte*)a + 16);
        }

        /// <summary>
        /// Counts the terminated text at _Ptr, then hands off to the overload that takes an
        /// explicit count.
        /// </summary>
        internal static unsafe uint bgx(std.br* a, sbyte* _Ptr, uint _Off)
        {
            sbyte* _Next = _Ptr;
            if (*_Ptr != 0)
            {
                do
                {
                    _Next = &_Next[1];
                }
                while (*_Next != 0);
            }

            uint _Count = (uint)((byte*)_Next - (byte*)_Ptr);
            return bgx(a, _Ptr, _Off, _Count);
        }

        /// <summary>
        /// Compares all of a, from offset 0 for its full length, against the terminated text _Ptr.
        /// </summary>
        internal static unsafe int axf(std.br* a, sbyte* _Ptr)
        {
            sbyte* _Next = _Ptr;
            if (*_Ptr != 0)
            {
                do
                {
                    _Next = &_Next[1];
                }
                while (*_Next != 0);
            }

            uint _Count = (uint)((byte*)_Next - (byte*)_Ptr);
            return axf(a, 0, *(uint*)((byte*)a + 16), _Ptr, _Count);
        }

        /// <summary>
        /// Same as above but limited to _N0 characters of a starting at _Off.
        /// </summary>
        internal static unsafe int axf(std.br* a, uint _Off, uint _N0, sbyte* _Ptr)
        {
            sbyte* _Next = _Ptr;
            if (*_Ptr != 0)
            {
                do
                {
                    _Next = &_Next[1];
                }
                while (*_Next != 0);
            }

            uint _Count = (uint)((byte*)_Next - (byte*)_Ptr);
            return axf(a, _Off, _N0, _Ptr, _Count);
        }

        /// <summary>
        /// bhb and bhc copy the first and end element pointers, stored at bytes 0 and 4.
        /// </summary>
        internal static unsafe std.dz* bhb(std.dd* a, std.dz* b)
        {
            *(void**)b = *(void**)a;
            return b;
        }

        internal static unsafe std.dz* bhc(std.dd* a, std.dz* b)
        {
            *(void**)b = *(void**)((byte*)a + 4);
            return b;
        }

        /// <summary>
        /// Elements are 28 bytes, so 84 bytes between first and end gives 3.
        /// </summary>
        internal static unsafe uint bhd(std.dd* a)
        {
            return (uint)((*(byte**)((byte*)a + 4) - *(byte**)a) / 28);
        }

        /// <summary>
        /// Empty when the first and end pointers are equal.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool bhe(std.dd* a)
        {
            return (((byte)(*(void**)a == *(void**)((byte*)a + 4) ? 1 : 0)) != 0);
        }

        /// <summary>
        /// Address of element _Pos, 28 bytes per element from the first pointer.
        /// </summary>
        internal static unsafe std.br* bhf(std.dd* a, uint _Pos)
        {
            return (std.br*)(*(byte**)a + _Pos * 28);
        }

        /// <summary>
        /// Adds a copy of _Val at the end. Byte 8 holds the end of the reserved space; when the end
        /// reaches it, bmb grows the storage.
        /// </summary>
        internal static unsafe void bhg(std.dd* a, std.br* _Val)
        {
            byte* _First = *(byte**)a;
            byte* _Last = *(byte**)((byte*)a + 4);
            // When _Val points inside this array, its index is kept before bmb may move the
            // storage, and the source is found again from the new first pointer. For example,
            // first 1000 and _Val 1056 give index 2.
            if (!((byte*)_Val >= _Last) && !(_First > (byte*)_Val))
            {
                long _Idx = ((byte*)_Val - _First) / 28;
                if (_Last == *(byte**)((byte*)a + 8))
                {
                    bmb(a, 1);
                }

                std.br* _Src = (std.br*)(*(byte**)a + _Idx * 28);
                std.br* _Ptr = *(std.br**)((byte*)a + 4);
                // The new slot is set to an empty inline text before the copy. If ast throws, the
                // end pointer at byte 4 is left unchanged and the exception is passed on.
                try
                {
                    if (_Ptr != null)
                    {
                        *(uint*)((byte*)_Ptr + 20) = 15;
                        *(uint*)((byte*)_Ptr + 16) = 0;
                        *(sbyte*)_Ptr = 0;
                        ast(_Ptr, _Src, 0, 0xffffffff);
                    }
                }
                catch
                {
                    delete((void*)_Ptr, (void*)_Ptr);
                    throw;
                }

                *(byte**)((byte*)a + 4) += 28;
            }
            else
            {
                if (_Last == *(byte**)((byte*)a + 8))
                {
                    bmb(a, 1);
                }

                std.br* _Ptr = *(std.br**)((byte*)a + 4);
                try
                {
                    if (_Ptr != null)
                    {
                        *(uint*)((byte*)_Ptr + 20) = 15;
                        *(uint*)((byte*)_Ptr + 16) = 0;
                        *(sbyte*)_Ptr = 0;
                        ast(_Ptr, _Val, 0, 0xffffffff);
                    }
                }
                catch
                {
                    delete((void*)_Ptr, (void*)_Ptr);
                    throw;
                }

                *(byte**)((byte*)a + 4) += 28;
            }
        }

        /// <summary>
        /// Copies the head node pointer from byte 4; bht, bih, bio, bjb, bjh, bjn and bjt do the
        /// same for their types.
        /// </summary>
        internal static unsafe std.df* bhm(std.de* a, std.df* b)
        {
            *(void**)b = *(void**)((byte*)a + 4);
            return b;
        }

        /// <summary>
        /// Element count stored at byte 8; bhu, bii, bjc, bjo and bju read the same field.
        /// </summary>
        internal static unsafe uint bhn(std.de* a)
        {
            return *(uint*)((byte*)a + 8);
        }

        [SpecialName]
        internal static unsafe std.ce* bhr(std.ce* a, std.ce* _Right)
        {
            // Delegates the copy from _Right to bmy and returns a for chaining.
            bmy((std.dg*)a, (std.dg*)_Right);
            return a;
        }

        internal static unsafe std.dh* bht(std.dg* a, std.dh* b)
        {
            *(void**)b = *(void**)((byte*)a + 4);
            return b;
        }

        internal static unsafe uint bhu(std.dg* a)
        {
            return *(uint*)((byte*)a + 8);
        }

        /// <summary>
        /// Empty when the count at byte 8 is zero; bip checks the same field.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool bhv(std.dg* a)
        {
            return (((byte)(*(uint*)((byte*)a + 8) == 0 ? 1 : 0)) != 0);
        }

        internal static unsafe std.df* bhx(std.df* a)
        {
            *(void**)a = null;
            return a;
        }

        internal static unsafe std.di* bhy(std.df* a)
        {
            return (std.di*)(*(byte**)a + 12);
        }

        /// <summary>
        /// Not-equal test on the node pointers at byte 0; bid does the same.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool bia(std.ao* a, std.ao* _Right)
        {
            return (((byte)((byte)(*(void**)a == *(void**)_Right ? 1 : 0) == 0 ? 1 : 0)) != 0);
        }

        internal static unsafe std.dh* bib(std.dh* a)
        {
            *(void**)a = null;
            return a;
        }

        internal static unsafe std.dj* bic(std.dh* a)
        {
            return (std.dj*)(*(byte**)a + 12);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool bid(std.ap* a, std.ap* _Right)
        {
            return (((byte)((byte)(*(void**)a == *(void**)_Right ? 1 : 0) == 0 ? 1 : 0)) != 0);
        }

        internal static unsafe std.ex* bih(std.dk* a, std.ex* b)
        {
            *(void**)b = *(void**)((byte*)a + 4);
            return b;
        }

        internal static unsafe uint bii(std.dk* a)
        {
            return *(uint*)((byte*)a + 8);
        }

        internal static unsafe std.li* bio(std.lh* a, std.li* b)
        {
            *(void**)b = *(void**)((byte*)a + 4);
            return b;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool bip(std.lh* a)
        {
            return (((byte)(*(uint*)((byte*)a + 8) == 0 ? 1 : 0)) != 0);
        }

        /// <summary>
        /// This type keeps its count at byte 16, not 8; bka checks the same offset.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool bit(std.kl* a)
        {
            return (((byte)(*(uint*)((byte*)a + 16) == 0 ? 1 : 0)) != 0);
        }

        /// <summary>
        /// Forwards to bpf through the std.lj cast; biw forwards to bpe the same way.
        /// </summary>
        internal static unsafe void biv(std.kl* a, std.br* _Val)
        {
            bpf((std.lj*)a, _Val);
        }

        internal static unsafe void biw(std.kl* a)
        {
            bpe((std.lj*)a);
        }

        internal static unsafe std.jw* bjb(std.lk* a, std.jw* b)
        {
            *(void**)b = *(void**)((byte*)a + 4);
            return b;
        }

        internal static unsafe uint bjc(std.lk* a)
        {
            return *(uint*)((byte*)a + 8);
        }

        internal static unsafe std.jq* bjh(std.ll* a, std.jq* b)
        {
            *(void**)b = *(void**)((byte*)a + 4);
            return b;
        }

        internal static unsafe std.ln* bjn(std.lm* a, std.ln* b)
        {
            *(void**)b = *(void**)((byte*)a + 4);
            return b;
        }

        internal static unsafe uint bjo(std.lm* a)
        {
            return *(uint*)((byte*)a + 8);
        }

        internal static unsafe std.lp* bjt(std.lo* a, std.lp* b)
        {
            *(void**)b = *(void**)((byte*)a + 4);
            return b;
        }

        internal static unsafe uint bju(std.lo* a)
        {
            return *(uint*)((byte*)a + 8);
        }

        [SpecialName]
        internal static unsafe std.kj* bjy(std.kj* a, std.kj* _Right)
        {
            // Delegates to brf and returns a; bjz does the same through bvw.
            brf((std.lr*)a, (std.lr*)_Right);
            return a;
        }

        internal static unsafe std.kj* bjz(std.kj* a, std.kj* _Right)
        {
            bvw((std.lr*)a, (std.lr*)_Right);
            return a;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool bka(std.kj* a)
        {
            return (((byte)(*(uint*)((byte*)a + 16) == 0 ? 1 : 0)) != 0);
        }

        /// <summary>
        /// Forwards _Val to brk through the std.lr cast.
        /// </summary>
        internal static unsafe void bkc(std.kj* a, libFenviviaRecvForm.subData** _Val)
        {
            brk((std.lr*)a, _Val);
        }
    }
}
