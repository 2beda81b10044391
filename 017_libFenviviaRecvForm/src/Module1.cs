/*
 * Low-level helpers that build, copy and tear down records in raw memory through pointers, using
 * 4-byte slots and fixed field offsets. Many records start with a string-like block: a buffer word
 * at offset 0, a length at offset 16 and a capacity at offset 20. Teardown frees the buffer word
 * only when the capacity is 16 or more, then resets the capacity to 15, the length to 0 and the
 * first byte to 0. Construct-in-place helpers skip a null destination, and if the construction
 * step throws, the finally block calls the two-argument delete. Destroy helpers that take a uint
 * flag free the object itself only when bit 0 is set.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using e;
using libFenviviaRecvForm;
using std;

internal partial class Module1
{
	/// <summary>
	/// Returns its argument unchanged. Each of the one-line pointer-in, pointer-out helpers below
	/// behaves the same way.
	/// </summary>
	internal unsafe static sAccPurview* cmm([In] sAccPurview* _Arg) => _Arg;

	internal unsafe static lb* cmo([In] lb* _Arg) => _Arg;

	internal unsafe static sbyte** cmq([In] sbyte** _Arg) => _Arg;

	internal unsafe static int* cmt([In] int* _Arg) => _Arg;

	internal unsafe static sRequestData* cmu([In] sRequestData* _Arg) => _Arg;

	/// <summary>
	/// Builds the record at a in place. The 4-byte int from _Val1 goes at offset 0, and the rest,
	/// from offset 4, is handed to bbm together with _Val2. The call returns a, so calls can be
	/// chained.
	/// </summary>
	internal unsafe static le* cmv([Out] le* a, [In] int* _Val1, [In] sRequestData* _Val2)
	{
		*(int*)a = *_Val1;
		bbm((sRequestData*)((long)a + 4L), _Val2);
		return a;
	}

	internal unsafe static ld* cmw([In] ld* _Arg) => _Arg;

	internal unsafe static sAccSubGoods* cmy([In] sAccSubGoods* _Arg) => _Arg;

	internal unsafe static lf* cna([In] lf* _Arg) => _Arg;

	internal unsafe static pg* cnc([In] pg* _Arg) => _Arg;

	internal unsafe static int* cne([In] int* _Arg) => _Arg;

	/// <summary>
	/// Constructs a string block at _Ptr from _Val. It first sets the block to the empty state
	/// (capacity 15, length 0, first byte 0) so that ast works on a valid target. It then calls ast
	/// with offset 0 and count uint.MaxValue.
	/// </summary>
	internal unsafe static void cng([In] dr* a, [In] br* _Ptr, [In] br* _Val)
	{
		br* ptr = _Ptr;
		bool flag = false;
		try
		{
			// A null target counts as success, so nothing is built and nothing is freed.
			if (_Ptr == (br*)null)
			{
				flag = true;
			}
			else
			{
				*(int*)((long)_Ptr + unchecked((long)checked(4 * 5))) = 15;
				*(int*)((long)_Ptr + unchecked((long)checked(4 * 4))) = 0;
				*(sbyte*)_Ptr = 0;
				ast(_Ptr, _Val, 0u, uint.MaxValue);
				flag = true;
			}
		}
		finally
		{
			// flag stays false only if ast threw, and in that case the two-argument delete runs on
			// the target.
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	internal unsafe static br* cnh([In] br* _Arg) => _Arg;

	/// <summary>
	/// Placement copy of one 4-byte slot. A null target is skipped. If the copy throws, delete(ptr,
	/// _Ptr) runs in finally.
	/// </summary>
	internal unsafe static void cni([In] md* a, [In] sbyte** _Ptr, [In] sbyte** _Val)
	{
		sbyte** ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			*(int*)_Ptr = *(int*)_Val;
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	internal unsafe static sbyte** cnj([In] sbyte** _Arg) => _Arg;

	internal unsafe static RouterInfo* cnk([In] RouterInfo* _Arg) => _Arg;

	internal unsafe static RouterInfo* cnm([In] RouterInfo* _Arg) => _Arg;

	/// <summary>
	/// Always returns true, whatever a and b point to.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cnn([In] dm* a, [In] dm* b) => true;

	/// <summary>
	/// Copies each 28-byte element in [_First, _Last) into _Dest through dcd, walking both pointers
	/// in step. It returns the end of the written range. For example, three elements move _Dest
	/// forward 84 bytes. An empty range returns _Dest unchanged.
	/// </summary>
	internal unsafe static br* cev([In] br* _First, [In] br* _Last, [In] br* _Dest, [In] _Nonscalar_ptr_iterator_tag __unnamed003)
	{
		if (_First != _Last)
		{
			do
			{
				dcd(_Dest, _First);
				_Dest = (br*)((long)_Dest + unchecked((long)checked(4 * 7)));
				_First = (br*)((long)_First + unchecked((long)checked(4 * 7)));
			}
			while (_First != _Last);
		}
		return _Dest;
	}

	internal unsafe static random_access_iterator_tag* cno([In] random_access_iterator_tag* a, [In] ob* b) => a;

	internal unsafe static subData** cnq([In] subData** _Arg) => _Arg;

	/// <summary>
	/// Passes the copy to crs, along with default iterator-tag values that pick the overload.
	/// </summary>
	internal unsafe static br* cnr([In] br* _First, [In] br* _Last, [In] br* _Dest, [In] dr* _Al)
	{
		random_access_iterator_tag _Unnamed_003 = default(random_access_iterator_tag);
		return crs(_First, _Last, _Dest, _Al, _Unnamed_003, default(_Nonscalar_ptr_iterator_tag));
	}

	/// <summary>
	/// Returns a default scalar tag, used to route pointer ranges to the memmove path.
	/// </summary>
	internal unsafe static _Scalar_ptr_iterator_tag cns([In] br** a, [In] br** b) => default(_Scalar_ptr_iterator_tag);

	/// <summary>
	/// Copies the pointer array [_First, _Last) with memmove, so the source and destination may
	/// overlap. The byte count is the distance shifted right by 2 and then multiplied by 4. For
	/// example, a 12-byte span moves 3 slots (12 bytes) and returns _Dest plus 12. cny, cob and crw
	/// use the same formula.
	/// </summary>
	internal unsafe static br** cnt([In] br** _First, [In] br** _Last, [In] br** _Dest, [In] od* __unnamed003, [In] _Scalar_ptr_iterator_tag __unnamed004) => (br**)((byte*)memmove(_Dest, _First, (uint)((int)((long)checked((int)((long)_Last - (long)_First)) >> 2) * 4)) + (int)((long)checked((int)((long)_Last - (long)_First)) >> 2) * 4);

	/// <summary>
	/// Ignores its argument and returns null, as do cnz, crr, crv and crx.
	/// </summary>
	internal unsafe static br** cnu([In] br** a) => null;

	/// <summary>
	/// The body is empty, so the pointer slots in the range are left as they are. cfy and cgc are
	/// the same.
	/// </summary>
	internal unsafe static void cfs([In] br** _First, [In] br** _Last, [In] od* _Al, [In] _Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cnw([In] nw* a, [In] nw* b) => true;

	internal unsafe static _Scalar_ptr_iterator_tag cnx([In] subData*** a, [In] subData*** b) => default(_Scalar_ptr_iterator_tag);

	internal unsafe static subData*** cny([In] subData*** _First, [In] subData*** _Last, [In] subData*** _Dest, [In] ok* __unnamed003, [In] _Scalar_ptr_iterator_tag __unnamed004) => (subData***)((byte*)memmove(_Dest, _First, (uint)((int)((long)checked((int)((long)_Last - (long)_First)) >> 2) * 4)) + (int)((long)checked((int)((long)_Last - (long)_First)) >> 2) * 4);

	internal unsafe static subData*** cnz([In] subData*** a) => null;

	internal unsafe static void cfy([In] subData*** _First, [In] subData*** _Last, [In] ok* _Al, [In] _Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	internal unsafe static sbyte** cob([In] sbyte** _First, [In] sbyte** _Last, [In] sbyte** _Dest, [In] md* _Al) => (sbyte**)((byte*)memmove(_Dest, _First, (uint)((int)((long)checked((int)((long)_Last - (long)_First)) >> 2) * 4)) + (int)((long)checked((int)((long)_Last - (long)_First)) >> 2) * 4);

	internal unsafe static _Scalar_ptr_iterator_tag coc([In] sbyte** a, [In] sbyte** b) => default(_Scalar_ptr_iterator_tag);

	internal unsafe static void cgc([In] sbyte** _First, [In] sbyte** _Last, [In] md* _Al, [In] _Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	internal unsafe static RouterInfo* cod([In] RouterInfo* _First, [In] RouterInfo* _Last, [In] RouterInfo* _Dest, [In] mf* _Al)
	{
		_Nonscalar_ptr_iterator_tag _Unnamed_003 = default(_Nonscalar_ptr_iterator_tag);
		return cry(_First, _Last, _Dest, _Al, _Unnamed_003, default(_Nonscalar_ptr_iterator_tag));
	}

	internal unsafe static _Nonscalar_ptr_iterator_tag coe([In] RouterInfo* a, [In] RouterInfo* b) => default(_Nonscalar_ptr_iterator_tag);

	/// <summary>
	/// Walks [_First, _Last) in 44-byte steps and resets the string block at the start of each
	/// element. A buffer word is freed only when that element's capacity is 16 or more. For
	/// example, two elements means offsets 0 and 44 are reset. An equal pair of pointers returns at
	/// once.
	/// </summary>
	internal unsafe static void cge([In] RouterInfo* _First, [In] RouterInfo* _Last, [In] mf* _Al, [In] _Nonscalar_ptr_iterator_tag __unnamed003)
	{
		if (_First == _Last)
		{
			return;
		}
		do
		{
			RouterInfo* ptr = (RouterInfo*)((long)_First + unchecked((long)checked(4 * 5)));
			// A capacity below 16 means no separate allocation is recorded, so delete is skipped.
			if (16u <= (uint)(*(int*)ptr))
			{
				delete((void*)(*(int*)_First));
			}
			*(int*)ptr = 15;
			*(int*)((long)_First + unchecked((long)checked(4 * 4))) = 0;
			*(sbyte*)_First = 0;
			_First = (RouterInfo*)((long)_First + unchecked((long)checked(4 * 11)));
		}
		while (_First != _Last);
	}

	internal unsafe static di* cof([In] di* _Arg) => _Arg;

	/// <summary>
	/// Constructs a di at _Pdest through cut. cut receives the source's string block at offset 0
	/// and its second part at offset 28. A null destination is skipped, and if cut throws,
	/// delete(ptr, _Pdest) runs.
	/// </summary>
	internal unsafe static void cog([In] eb* _Alval, [In] di* _Pdest, [In] di* _Src)
	{
		di* ptr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
				return;
			}
			cut((fk*)_Pdest, (br*)_Src, (br*)((long)_Src + unchecked((long)checked(4 * 7))));
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Pdest);
			}
		}
	}

	internal unsafe static dj* coh([In] dj* _Arg) => _Arg;

	/// <summary>
	/// Forwards the construction unchanged to csb.
	/// </summary>
	internal unsafe static void coi([In] fh* _Alval, [In] dj* _Pdest, [In] dj* _Src)
	{
		csb(_Alval, _Pdest, _Src);
	}

	/// <summary>
	/// Same build steps as cng without the leading unused argument. The target is emptied first and
	/// then filled by ast from _Val.
	/// </summary>
	internal unsafe static void coj([In] br* _Ptr, [In] br* _Val)
	{
		br* obj = _Ptr;
		br* ptr = (br*)(void*)_Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == (br*)null)
			{
				flag = true;
				return;
			}
			*(int*)((long)_Ptr + unchecked((long)checked(4 * 5))) = 15;
			*(int*)((long)_Ptr + unchecked((long)checked(4 * 4))) = 0;
			*(sbyte*)_Ptr = 0;
			ast(_Ptr, _Val, 0u, uint.MaxValue);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(obj, (void*)ptr);
			}
		}
	}

	/// <summary>
	/// Tears down the di by handing it to cqi as an fk. cpz does the same.
	/// </summary>
	internal unsafe static void com([In] di* _Ptr)
	{
		cqi((fk*)_Ptr);
	}

	/// <summary>
	/// Destroys the string block at _Ptr in place. The memory of _Ptr itself is not freed. coq,
	/// cqa, cqb, cqj, cqk, crz and csv repeat this on their own types.
	/// </summary>
	internal unsafe static void coo([In] dj* _Ptr)
	{
		dj* ptr = (dj*)((long)_Ptr + unchecked((long)checked(4 * 5)));
		if (16u <= (uint)(*(int*)ptr))
		{
			delete((void*)(*(int*)_Ptr));
		}
		*(int*)ptr = 15;
		*(int*)((long)_Ptr + unchecked((long)checked(4 * 4))) = 0;
		*(sbyte*)_Ptr = 0;
	}

	internal unsafe static void coq([In] fd* _Ptr)
	{
		fd* ptr = (fd*)((long)_Ptr + unchecked((long)checked(4 * 5)));
		if (16u <= (uint)(*(int*)ptr))
		{
			delete((void*)(*(int*)_Ptr));
		}
		*(int*)ptr = 15;
		*(int*)((long)_Ptr + unchecked((long)checked(4 * 4))) = 0;
		*(sbyte*)_Ptr = 0;
	}

	internal unsafe static void cos([In] ls* _Ptr)
	{
		cql((pp*)_Ptr);
	}

	/// <summary>
	/// The body is empty, so nothing is torn down for a pointer slot. cpe and cpf are the same.
	/// </summary>
	internal unsafe static void cot([In] br** _Ptr)
	{
	}

	/// <summary>
	/// Only the part from offset 4 is passed to bbn. The int at offset 0 needs no teardown. cqe and
	/// cqn do the same.
	/// </summary>
	internal unsafe static void cox([In] lt* _Ptr)
	{
		bbn((sRequestData*)((long)_Ptr + 4L));
	}

	internal unsafe static void coz([In] ly* _Ptr)
	{
		cqf(_Ptr);
	}

	internal unsafe static void cpb([In] lx* _Ptr)
	{
		cqg(_Ptr);
	}

	/// <summary>
	/// The string block of os starts at offset 4, so all the offsets here are relative to that
	/// shifted pointer. cpy, cqh and cqq use the same layout.
	/// </summary>
	internal unsafe static void cpc([In] os* _Ptr)
	{
		br* ptr = (br*)((long)_Ptr + 4L);
		if (16u <= (uint)(*(int*)((long)ptr + unchecked((long)checked(4 * 5)))))
		{
			delete((void*)(*(int*)ptr));
		}
		*(int*)((long)ptr + unchecked((long)checked(4 * 5))) = 15;
		*(int*)((long)ptr + unchecked((long)checked(4 * 4))) = 0;
		*(sbyte*)ptr = 0;
	}

	internal unsafe static void cpd([In] subData** _Ptr, [In] subData** _Val)
	{
		subData** ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			*(int*)_Ptr = *(int*)_Val;
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	internal unsafe static void cpe([In] subData** _Ptr)
	{
	}

	internal unsafe static void cpf([In] subData*** _Ptr)
	{
	}

	internal unsafe static void cpg([In] sbyte** _Ptr, [In] sbyte** _Val)
	{
		sbyte** ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			*(int*)_Ptr = *(int*)_Val;
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	internal unsafe static df* cpi([In] df* _Arg) => _Arg;

	internal unsafe static dh* cpj([In] dh* _Arg) => _Arg;

	internal unsafe static li* cpk([In] li* _Arg) => _Arg;

	internal unsafe static lp* cpl([In] lp* _Arg) => _Arg;

	internal unsafe static ln* cpm([In] ln* _Arg) => _Arg;

	internal unsafe static jw* cpn([In] jw* _Arg) => _Arg;

	internal unsafe static jq* cpo([In] jq* _Arg) => _Arg;

	internal unsafe static ex* cpp([In] ex* _Arg) => _Arg;

	/// <summary>
	/// Destroys a di and then frees a itself only if bit 0 of b is set. For example, b = 1 runs cqi
	/// and then delete, while b = 0 only runs cqi. The original pointer is returned either way. cpr
	/// through cpy follow this pattern for their own teardown steps.
	/// </summary>
	internal unsafe static void* cpq([In] di* a, uint b)
	{
		cqi((fk*)a);
		if ((b & 1u) != 0)
		{
			delete(a);
		}
		return a;
	}

	internal unsafe static void* cpr([In] dj* a, uint b)
	{
		dj* ptr = (dj*)((long)a + unchecked((long)checked(4 * 5)));
		if (16u <= (uint)(*(int*)ptr))
		{
			delete((void*)(*(int*)a));
		}
		*(int*)ptr = 15;
		*(int*)((long)a + unchecked((long)checked(4 * 4))) = 0;
		*(sbyte*)a = 0;
		// Bit 0 decides whether the storage of a is released as well as its contents.
		if ((b & 1u) != 0)
		{
			delete(a);
		}
		return a;
	}

	internal unsafe static void* cps([In] fd* a, uint b)
	{
		fd* ptr = (fd*)((long)a + unchecked((long)checked(4 * 5)));
		if (16u <= (uint)(*(int*)ptr))
		{
			delete((void*)(*(int*)a));
		}
		*(int*)ptr = 15;
		*(int*)((long)a + unchecked((long)checked(4 * 4))) = 0;
		*(sbyte*)a = 0;
		if ((b & 1u) != 0)
		{
			delete(a);
		}
		return a;
	}

	internal unsafe static void* cpt([In] ls* a, uint b)
	{
		cql((pp*)a);
		if ((b & 1u) != 0)
		{
			delete(a);
		}
		return a;
	}

	internal unsafe static void* cpv([In] lt* a, uint b)
	{
		bbn((sRequestData*)((long)a + 4L));
		if ((b & 1u) != 0)
		{
			delete(a);
		}
		return a;
	}

	internal unsafe static void* cpw([In] ly* a, uint b)
	{
		cqf(a);
		if ((b & 1u) != 0)
		{
			delete(a);
		}
		return a;
	}

	internal unsafe static void* cpx([In] lx* a, uint b)
	{
		cqg(a);
		if ((b & 1u) != 0)
		{
			delete(a);
		}
		return a;
	}

	internal unsafe static void* cpy([In] os* a, uint b)
	{
		br* ptr = (br*)((long)a + 4L);
		if (16u <= (uint)(*(int*)((long)ptr + unchecked((long)checked(4 * 5)))))
		{
			delete((void*)(*(int*)ptr));
		}
		*(int*)((long)ptr + unchecked((long)checked(4 * 5))) = 15;
		*(int*)((long)ptr + unchecked((long)checked(4 * 4))) = 0;
		*(sbyte*)ptr = 0;
		if ((b & 1u) != 0)
		{
			delete(a);
		}
		return a;
	}

	internal unsafe static void cpz([In] di* a)
	{
		cqi((fk*)a);
	}

	internal unsafe static void cqa([In] dj* a)
	{
		dj* ptr = (dj*)((long)a + unchecked((long)checked(4 * 5)));
		if (16u <= (uint)(*(int*)ptr))
		{
			delete((void*)(*(int*)a));
		}
		*(int*)ptr = 15;
		*(int*)((long)a + unchecked((long)checked(4 * 4))) = 0;
		*(sbyte*)a = 0;
	}

	internal unsafe static void cqb([In] fd* a)
	{
		fd* ptr = (fd*)((long)a + unchecked((long)checked(4 * 5)));
		if (16u <= (uint)(*(int*)ptr))
		{
			delete((void*)(*(int*)a));
		}
		*(int*)ptr = 15;
		*(int*)((long)a + unchecked((long)checked(4 * 4))) = 0;
		*(sbyte*)a = 0;
	}

	internal unsafe static void cqc([In] ls* a)
	{
		cql((pp*)a);
	}

	internal unsafe static void cqe([In] lt* a)
	{
		bbn((sRequestData*)((long)a + 4L));
	}

	internal unsafe static void cqh([In] os* a)
	{
		br* ptr = (br*)((long)a + 4L);
		if (16u <= (uint)(*(int*)((long)ptr + unchecked((long)checked(4 * 5)))))
		{
			delete((void*)(*(int*)ptr));
		}
		*(int*)((long)ptr + unchecked((long)checked(4 * 5))) = 15;
		*(int*)((long)ptr + unchecked((long)checked(4 * 4))) = 0;
		*(sbyte*)ptr = 0;
	}

	internal unsafe static void cqj([In] fl* a)
	{
		fl* ptr = (fl*)((long)a + unchecked((long)checked(4 * 5)));
		if (16u <= (uint)(*(int*)ptr))
		{
			delete((void*)(*(int*)a));
		}
		*(int*)ptr = 15;
		*(int*)((long)a + unchecked((long)checked(4 * 4))) = 0;
		*(sbyte*)a = 0;
	}

	internal unsafe static void cqk([In] fm* a)
	{
		fm* ptr = (fm*)((long)a + unchecked((long)checked(4 * 5)));
		if (16u <= (uint)(*(int*)ptr))
		{
			delete((void*)(*(int*)a));
		}
		*(int*)ptr = 15;
		*(int*)((long)a + unchecked((long)checked(4 * 4))) = 0;
		*(sbyte*)a = 0;
	}

	internal unsafe static void cqn([In] pr* a)
	{
		bbn((sRequestData*)((long)a + 4L));
	}

	internal unsafe static void cqq([In] pu* a)
	{
		br* ptr = (br*)((long)a + 4L);
		if (16u <= (uint)(*(int*)((long)ptr + unchecked((long)checked(4 * 5)))))
		{
			delete((void*)(*(int*)ptr));
		}
		*(int*)((long)ptr + unchecked((long)checked(4 * 5))) = 15;
		*(int*)((long)ptr + unchecked((long)checked(4 * 4))) = 0;
		*(sbyte*)ptr = 0;
	}

	/// <summary>
	/// Assignment-style operator: copies _Right into a through bmd and returns a, so assignments
	/// can be chained. bie and bjq do the same through bnn and bqu.
	/// </summary>
	[SpecialName]
	internal unsafe static cf* bhi([In] cf* a, [In] cf* _Right)
	{
		bmd((de*)a, (de*)_Right);
		return a;
	}

	[SpecialName]
	internal unsafe static cg* bie([In] cg* a, [In] cg* _Right)
	{
		bnn((dk*)a, (dk*)_Right);
		return a;
	}

	[SpecialName]
	internal unsafe static kp* bjq([In] kp* a, [In] kp* _Right)
	{
		bqu((lo*)a, (lo*)_Right);
		return a;
	}

	/// <summary>
	/// Returns the int at offset 8 of a minus the one at offset 8 of _Right, computed in uint and
	/// cast back to int. For example, 10 and 3 give 7, and 3 and 10 give -7 after the cast.
	/// </summary>
	internal unsafe static int cqz([In] ob* a, [In] ob* _Right)
	{
		uint num = (uint)(*(int*)((long)_Right + unchecked((long)checked(4 * 2))));
		uint num2 = (uint)(*(int*)((long)a + unchecked((long)checked(4 * 2))));
		uint num3 = ((num <= num2) ? (num2 - num) : (num2 - num));
		return (int)num3;
	}

	/// <summary>
	/// Copies the first 4-byte word of a into b and returns b. bhc below copies the word at offset
	/// 4 instead.
	/// </summary>
	internal unsafe static an* bhb([In] dd* a, [In] an* b)
	{
		*(int*)b = *(int*)a;
		return b;
	}

	internal unsafe static an* bhc([In] dd* a, [In] an* b)
	{
		*(int*)b = *(int*)((long)a + unchecked((long)checked(4 * 1)));
		return b;
	}

	/// <summary>
	/// Adds _Off to the int at offset 8 of a and returns a. For example, 5 with _Off 3 becomes 8,
	/// and a negative _Off moves it back. ctj does the same without returning anything.
	/// </summary>
	internal unsafe static oa* crb(oa* a, [In] int _Off)
	{
		*(int*)((long)a + unchecked((long)checked(4 * 2))) = *(int*)((long)a + unchecked((long)checked(4 * 2))) + _Off;
		return a;
	}

	/// <summary>
	/// Returns b without writing to it. a is ignored, and crd and crf are the same.
	/// </summary>
	internal unsafe static at* crc([In] de* a, [Out] at* b) => b;

	internal unsafe static at* crd([In] dk* a, [Out] at* b) => b;

	internal unsafe static at* crf([In] lo* a, [Out] at* b) => b;

	/// <summary>
	/// Builds a di at _Pdest from a kr through cue, skipping a null target. The finally block frees
	/// the target only if cue threw.
	/// </summary>
	internal unsafe static void crh([In] eb* _Alval, [In] di* _Pdest, [In] kr* _Src)
	{
		di* ptr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
				return;
			}
			cue(_Pdest, _Src);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Pdest);
			}
		}
	}

	/// <summary>
	/// Passes the kv's string block and its second part, at offset 28, to cvl. The same pattern
	/// holds for crk with cvn, crl with cvp, and the csy, csz and cta versions.
	/// </summary>
	internal unsafe static void crj([In] mh* _Alval, [In] ls* _Pdest, [In] kv* _Src)
	{
		ls* ptr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
				return;
			}
			cvl((pp*)_Pdest, (br*)_Src, (kj*)((long)_Src + unchecked((long)checked(4 * 7))));
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Pdest);
			}
		}
	}

	internal unsafe static void crk([In] ne* _Alval, [In] lx* _Pdest, [In] kx* _Src)
	{
		lx* ptr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
				return;
			}
			cvn((pt*)_Pdest, (br*)_Src, (cf*)((long)_Src + unchecked((long)checked(4 * 7))));
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Pdest);
			}
		}
	}

	internal unsafe static void crl([In] mz* _Alval, [In] ly* _Pdest, [In] ky* _Src)
	{
		ly* ptr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
				return;
			}
			cvp((ps*)_Pdest, (br*)_Src, (kp*)((long)_Src + unchecked((long)checked(4 * 7))));
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Pdest);
			}
		}
	}

	/// <summary>
	/// Builds an lz from an lb through cuj, again with a null check and delete on failure.
	/// </summary>
	internal unsafe static void crm([In] mo* _Alval, [In] lz* _Pdest, [In] lb* _Src)
	{
		lz* ptr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
				return;
			}
			cuj(_Pdest, _Src);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Pdest);
			}
		}
	}

	/// <summary>
	/// Copies the leading int and then hands the sRequestData part at offset 4 to bbm. If bbm
	/// throws, the int is already written, but the finally block still frees the target.
	/// </summary>
	internal unsafe static void crn([In] mt* _Alval, [In] lt* _Pdest, [In] ld* _Src)
	{
		lt* ptr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
				return;
			}
			*(int*)_Pdest = *(int*)_Src;
			bbm((sRequestData*)((long)_Pdest + 4L), (sRequestData*)((long)_Src + 4L));
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Pdest);
			}
		}
	}

	internal unsafe static void cro(ek* _Alval, [In] fd* _Pdest, [In] lf* _Src)
	{
		ctd(_Alval, _Pdest, _Src);
	}

	internal unsafe static br* crr([In] br* a) => null;

	/// <summary>
	/// Writes the same 4-byte value from *_Val into _Count consecutive slots. For example, _Count 3
	/// fills 12 bytes. A _Count of 0 returns before any write. cru is the same for subData slots.
	/// </summary>
	internal unsafe static void crt([In] br** _Dest, [In] uint _Count, [In] br** _Val)
	{
		if (_Count <= 0u)
		{
			return;
		}
		do
		{
			*(int*)_Dest = *(int*)_Val;
			_Count--;
			_Dest = (br**)((long)_Dest + 4L);
		}
		while (_Count != 0);
	}

	internal unsafe static void cru([In] subData*** _Dest, [In] uint _Count, [In] subData*** _Val)
	{
		if (_Count <= 0u)
		{
			return;
		}
		do
		{
			*(int*)_Dest = *(int*)_Val;
			_Count--;
			_Dest = (subData***)((long)_Dest + 4L);
		}
		while (_Count != 0);
	}

	internal unsafe static sbyte** crv([In] sbyte** a) => null;

	internal unsafe static sbyte** crw([In] sbyte** _First, [In] sbyte** _Last, [In] sbyte** _Dest, [In] md* __unnamed003, [In] sbyte** __unnamed004, [In] _Scalar_ptr_iterator_tag __unnamed005) => (sbyte**)((byte*)memmove(_Dest, _First, (uint)((int)((long)checked((int)((long)_Last - (long)_First)) >> 2) * 4)) + (int)((long)checked((int)((long)_Last - (long)_First)) >> 2) * 4);

	internal unsafe static RouterInfo* crx([In] RouterInfo* a) => null;

	internal unsafe static void crz([In] mf* _Alval, [In] RouterInfo* _Pdest)
	{
		RouterInfo* ptr = (RouterInfo*)((long)_Pdest + unchecked((long)checked(4 * 5)));
		if (16u <= (uint)(*(int*)ptr))
		{
			delete((void*)(*(int*)_Pdest));
		}
		*(int*)ptr = 15;
		*(int*)((long)_Pdest + unchecked((long)checked(4 * 4))) = 0;
		*(sbyte*)_Pdest = 0;
	}

	internal unsafe static void csa([In] eb* a, [In] di* _Ptr, [In] di* _Val)
	{
		di* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			cut((fk*)_Ptr, (br*)_Val, (br*)((long)_Val + unchecked((long)checked(4 * 7))));
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	internal unsafe static df* csc([In] df* _Arg) => _Arg;

	internal unsafe static dh* cse([In] dh* _Arg) => _Arg;

	internal unsafe static ex* csg([In] ex* _Arg) => _Arg;

	internal unsafe static li* csi([In] li* _Arg) => _Arg;

	internal unsafe static jw* csk([In] jw* _Arg) => _Arg;

	internal unsafe static jq* csm([In] jq* _Arg) => _Arg;

	internal unsafe static ln* cso([In] ln* _Arg) => _Arg;

	internal unsafe static lp* csq([In] lp* _Arg) => _Arg;

	/// <summary>
	/// Copies the range [_First, _Last) to _Ptr through cuw. The allocator argument is the field at
	/// offset 12 of a.
	/// </summary>
	internal unsafe static br* css([In] dd* a, an _First, an _Last, [In] br* _Ptr)
	{
		_Nonscalar_ptr_iterator_tag _Unnamed_003 = default(_Nonscalar_ptr_iterator_tag);
		an _Last2 = _Last;
		an first = _First;
		return cuw(first, _Last2, _Ptr, (dr*)((long)a + unchecked((long)checked(4 * 3))), _Unnamed_003);
	}

	internal unsafe static void csv([In] mf* a, [In] RouterInfo* _Ptr)
	{
		RouterInfo* ptr = (RouterInfo*)((long)_Ptr + unchecked((long)checked(4 * 5)));
		if (16u <= (uint)(*(int*)ptr))
		{
			delete((void*)(*(int*)_Ptr));
		}
		*(int*)ptr = 15;
		*(int*)((long)_Ptr + unchecked((long)checked(4 * 4))) = 0;
		*(sbyte*)_Ptr = 0;
	}

	internal unsafe static void csw([In] eb* a, [In] di* _Ptr, [In] kr* _Val)
	{
		di* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			cue(_Ptr, _Val);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	internal unsafe static void csy([In] mh* a, [In] ls* _Ptr, [In] kv* _Val)
	{
		ls* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			cvl((pp*)_Ptr, (br*)_Val, (kj*)((long)_Val + unchecked((long)checked(4 * 7))));
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	internal unsafe static void csz([In] ne* a, [In] lx* _Ptr, [In] kx* _Val)
	{
		lx* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			cvn((pt*)_Ptr, (br*)_Val, (cf*)((long)_Val + unchecked((long)checked(4 * 7))));
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	internal unsafe static void cta([In] mz* a, [In] ly* _Ptr, [In] ky* _Val)
	{
		ly* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			cvp((ps*)_Ptr, (br*)_Val, (kp*)((long)_Val + unchecked((long)checked(4 * 7))));
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	internal unsafe static void ctb([In] mo* a, [In] lz* _Ptr, [In] lb* _Val)
	{
		lz* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			cuj(_Ptr, _Val);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	internal unsafe static void ctc([In] mt* a, [In] lt* _Ptr, [In] ld* _Val)
	{
		lt* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			*(int*)_Ptr = *(int*)_Val;
			bbm((sRequestData*)((long)_Ptr + 4L), (sRequestData*)((long)_Val + 4L));
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Ptr);
			}
		}
	}

	internal unsafe static random_access_iterator_tag* ctf([In] random_access_iterator_tag* a, [In] oa* b) => a;

	/// <summary>
	/// Forwards to cup with two null extra arguments. The iterator tag is unused.
	/// </summary>
	internal unsafe static void cth([In] ki _First, ki _Mid, ki _Last, random_access_iterator_tag __unnamed003)
	{
		cup(_First, _Mid, _Last, null, null);
	}

	internal unsafe static void ctj([In] oa* _Where, [In] int _Off)
	{
		*(int*)((long)_Where + unchecked((long)checked(4 * 2))) = *(int*)((long)_Where + unchecked((long)checked(4 * 2))) + _Off;
	}

	/// <summary>
	/// Placement copy of a string block. The target is set empty before dcd fills it from _Src, and
	/// a throw from dcd triggers delete(ptr, _Pdest).
	/// </summary>
	internal unsafe static void ctk([In] dr* _Alval, [In] br* _Pdest, [In] br* _Src)
	{
		br* ptr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
				return;
			}
			*(int*)((long)_Pdest + unchecked((long)checked(4 * 5))) = 15;
			*(int*)((long)_Pdest + unchecked((long)checked(4 * 4))) = 0;
			*(sbyte*)_Pdest = 0;
			dcd(_Pdest, _Src);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, _Pdest);
			}
		}
	}

	internal unsafe static void ctl([In] mf* _Alval, [In] RouterInfo* _Pdest, [In] RouterInfo* _Src)
	{
		dcn(_Alval, _Pdest, _Src);
	}

	/// <summary>
	/// Assigns into an existing di through cut from both parts of _Right, at offsets 0 and 28, and
	/// returns a.
	/// </summary>
	internal unsafe static di* ctm([In] di* a, [In] di* _Right)
	{
		cut((fk*)a, (br*)_Right, (br*)((long)_Right + unchecked((long)checked(4 * 7))));
		return a;
	}

	/// <summary>
	/// Same as css, but the caller supplies the allocator directly instead of taking it from offset
	/// 12.
	/// </summary>
	internal unsafe static br* cto(an _First, an _Last, [In] br* _Dest, [In] dr* _Al)
	{
		_Nonscalar_ptr_iterator_tag _Unnamed_003 = default(_Nonscalar_ptr_iterator_tag);
		return cuw(_First, _Last, _Dest, _Al, _Unnamed_003);
	}

	internal unsafe static fd* ctp([In] fd* _Arg) => _Arg;

	/// <summary>
	/// Forwards the construction of the fd at _Pdest from _Src to cux.
	/// </summary>
	internal unsafe static void ctq([In] ek* _Alval, [In] fd* _Pdest, [In] fd* _Src)
	{
		cux(_Alval, _Pdest, _Src);
	}

	internal unsafe static lx* ctr([In] lx* _Arg) => _Arg;
}
