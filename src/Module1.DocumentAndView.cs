internal static unsafe partial class Module1
{
	const int E_OUTOFMEMORY = unchecked((int)0x8007000E);
	const uint ERROR_ARITHMETIC_OVERFLOW = 534u;
	/// <summary>
	/// Requests up to this many bytes are served from the buffer's inline storage at byte 4.
	/// Anything larger goes to the heap.
	/// </summary>
	const uint TempBufferInlineBytes = 128u;
	const uint PointSize = 24u;
	/// <summary>
	/// Keeps each serialized chunk's byte count under 2^31. For example, 89478485 points times 24
	/// bytes is 2147483640 bytes.
	/// </summary>
	const uint MaxChunkElements = 89478485u;
	const int ArchiveLoadFlag = 1;
	const int ArchiveEndOfFile = 3;
	const double NoCoordinate = -9.99999999999e+08;
	const double NoRotation = 9.9999999999e+07;

	/// <summary>
	/// These are byte offsets into the view object, read and written directly through At. Changing
	/// one moves every access that uses the named constant.
	/// </summary>
	const int ViewModeOffset = 352;
	const int ViewPreviousModeOffset = 356;
	const int ViewPickedLineOffset = 360;
	const int ViewSelectionOffset = 440;
	const int ViewMarkXOffset = 488;
	const int ViewMarkYOffset = 496;
	const int ViewGamenOffset = 184;
	const int ViewPickIndexOffset = 460;
	const int ViewSecondPickIndexOffset = 464;
	const int ViewStepOffset = 528;
	const int ViewWidthOffset = 960;
	const int ViewHeightOffset = 964;

	/// <summary>
	/// These are byte offsets of the document's embedded members and fields. DocDestroyMembers and
	/// the view handlers use them to reach members without typed access.
	/// </summary>
	const int DocInfOffset = 216;
	const int DocSokutenOffset = 976;
	const int DocLineOffset = 1048;
	const int DocBlockOffset = 1072;
	const int DocBlkSamOffset = 1092;
	const int DocMojiOffset = 1112;
	const int DocCalAreaOffset = 1144;
	const int DocAveAreaOffset = 1192;
	const int DocPathOffset = 1940;
	const int DocAngleOffset = 304;
	const int DocRotatedOffset = 352;
	const int DocViewAngleOffset = 432;
	const int DocSavedAngleOffset = 440;
	const int DocStepShownOffset = 592;

	const int WndHandleOffset = 32;
	const int MenuHandleOffset = 4;
	const int AppRestartFlagsOffset = 172;

	/// <summary>
	/// All raw field access goes through here. The offset counts bytes, not elements, so an int
	/// field at offset 12 is reached with At(obj, 12).
	/// </summary>
	static byte* At(void* obj, int offset)
	{
		return (byte*)obj + offset;
	}

	static int* ViewMode(CMild_WinView* view)
	{
		return (int*)At(view, ViewModeOffset);
	}

	/// <summary>
	/// Copies two 24-byte points from bytes 0 and 24 of the tablet, then the scale double at 48 and
	/// the int at 56. It returns true whatever the contents.
	/// </summary>
	internal static bool GetTabletSettings(CTablet* tablet, CPointD* pointA, CPointD* pointB, double* scale, int* setting)
	{
		CPointD_Assign(pointA, (CPointD*)tablet);
		CPointD_Assign(pointB, (CPointD*)At(tablet, 24));
		*scale = *(double*)At(tablet, 48);
		*setting = *(int*)At(tablet, 56);
		return true;
	}

	/// <summary>
	/// Returns the element slot in the shared object-list node and advances the position, so a null
	/// position throws just as it does in ObListGetNext.
	/// </summary>
	internal static CPolyLine** PolyLineListGetNext(PolyLineList* list, __POSITION** rPosition)
	{
		return (CPolyLine**)ObListGetNext((CObList*)list, rPosition);
	}

	internal static __POSITION* PolyLineListAddTail(PolyLineList* list, CPolyLine* newElement)
	{
		return ObListAddTail((CObList*)list, (CObject*)newElement);
	}

	/// <summary>
	/// The list header stores the head link at byte 4, the tail link at 8 and the element count at
	/// 12. Links are held as 32-bit ints, so every list routine here needs addresses that fit in an
	/// int.
	/// </summary>
	internal static int PointListGetCount(PointList* list)
	{
		return *(int*)At(list, 12);
	}

	internal static int PointListIsEmpty(PointList* list)
	{
		return *(int*)At(list, 12) == 0 ? 1 : 0;
	}

	internal static CPointD* PointListGetHead(PointList* list)
	{
		// An empty list has a zero head link, and asking for its head throws rather than returning
		// a bad pointer.
		PointList.CNode* head = (PointList.CNode*)*(int*)At(list, 4);
		if (head == null)
		{
			AfxThrowInvalidArgException();
		}
		return (CPointD*)At(head, 8);
	}

	internal static CPointD* PointListGetTail(PointList* list)
	{
		PointList.CNode* tail = (PointList.CNode*)*(int*)At(list, 8);
		if (tail == null)
		{
			AfxThrowInvalidArgException();
		}
		return (CPointD*)At(tail, 8);
	}

	/// <summary>
	/// A new 32-byte node at the tail: next at 0, previous at 4, and a copy of the point at 8.
	/// </summary>
	internal static __POSITION* PointListAddTail(PointList* list, CPointD* newElement)
	{
		// The new node's previous link is set to the current tail. If a tail exists, its next link
		// at byte 0 is pointed at the new node; otherwise the new node also becomes the head. The
		// tail then moves and the count grows by one.
		PointList.CNode* node = (PointList.CNode*)OperatorNew((uint)sizeof(PointList.CNode));
		*(int*)At(node, 4) = *(int*)At(list, 8);
		CPointD_Assign((CPointD*)At(node, 8), newElement);
		if (*(int*)At(list, 8) != 0)
		{
			*(int*)*(int*)At(list, 8) = (int)node;
		}
		else
		{
			*(int*)At(list, 4) = (int)node;
		}
		*(int*)At(list, 8) = (int)node;
		*(int*)At(list, 12) += 1;
		return (__POSITION*)node;
	}

	internal static __POSITION* PointListGetHeadPosition(PointList* list)
	{
		return (__POSITION*)*(int*)At(list, 4);
	}

	internal static __POSITION* PointListGetTailPosition(PointList* list)
	{
		return (__POSITION*)*(int*)At(list, 8);
	}

	/// <summary>
	/// Returns the point stored in the current node and moves the position to the node's next link,
	/// which is read from byte 0 of the node.
	/// </summary>
	internal static CPointD* PointListGetNext(PointList* list, __POSITION** rPosition)
	{
		PointList.CNode* node = (PointList.CNode*)*rPosition;
		*rPosition = (__POSITION*)*(int*)node;
		return (CPointD*)At(node, 8);
	}

	/// <summary>
	/// Same as GetNext but follows the previous link at byte 4, so a walk can start from
	/// PointListGetTailPosition.
	/// </summary>
	internal static CPointD* PointListGetPrev(PointList* list, __POSITION** rPosition)
	{
		PointList.CNode* node = (PointList.CNode*)*rPosition;
		*rPosition = (__POSITION*)*(int*)At(node, 4);
		return (CPointD*)At(node, 8);
	}

	/// <summary>
	/// The position is the node itself, so the point sits 8 bytes past it.
	/// </summary>
	internal static CPointD* PointListGetAt(PointList* list, __POSITION* position)
	{
		return (CPointD*)At(position, 8);
	}

	/// <summary>
	/// Out-of-range indices return null instead of throwing. Otherwise the code walks forward from
	/// the head. With 3 elements, index 2 follows two links to the tail, and index 3 or -1 gives
	/// null.
	/// </summary>
	internal static __POSITION* PointListFindIndex(PointList* list, int nIndex)
	{
		if (nIndex >= *(int*)At(list, 12) || nIndex < 0)
		{
			return null;
		}
		PointList.CNode* node = (PointList.CNode*)*(int*)At(list, 4);
		while (nIndex-- != 0)
		{
			node = (PointList.CNode*)*(int*)node;
		}
		return (__POSITION*)node;
	}

	internal static CArchive* ArchiveWriteString(CArchive* ar, ATL.CString* str)
	{
		// The string is written as a length prefix followed by exactly that many bytes from its
		// buffer, with no terminator.
		AfxWriteStringLength(ar, (uint)StringGetLength((ATL.CSimpleString*)str), 0);
		ArchiveWrite(ar, StringGetString((ATL.CSimpleString*)str), (uint)StringGetLength((ATL.CSimpleString*)str));
		return ar;
	}

	/// <summary>
	/// The pointer field is cleared before allocation. The allocator then overwrites it with either
	/// the inline address or a heap block.
	/// </summary>
	internal static ATL.WideTempBuffer* WideTempBufferInit(ATL.WideTempBuffer* buffer, uint nElements)
	{
		*(int*)buffer = 0;
		WideTempBufferAllocate(buffer, nElements);
		return buffer;
	}

	internal static ATL.AnsiTempBuffer* AnsiTempBufferInit(ATL.AnsiTempBuffer* buffer, uint nElements)
	{
		*(int*)buffer = 0;
		AnsiTempBufferAllocate(buffer, nElements);
		return buffer;
	}

	internal static void AnsiTempBufferAllocateHeap(ATL.AnsiTempBuffer* buffer, uint nBytes)
	{
		// On a failed allocation, E_OUTOFMEMORY is raised through ThrowHResult, which turns it
		// into a memory exception.
		sbyte* data = (sbyte*)AllocMemory(nBytes);
		if (data == null)
		{
			ThrowHResult(E_OUTOFMEMORY);
		}
		*(int*)buffer = (int)data;
	}

	/// <summary>
	/// If nBytes is at most 128, the buffer points at its own inline storage at byte 4 and no heap
	/// memory is taken. For example, 100 bytes stays inline and 200 bytes is heap-allocated.
	/// </summary>
	internal static sbyte* AnsiTempBufferAllocateBytes(ATL.AnsiTempBuffer* buffer, uint nBytes)
	{
		if (nBytes > TempBufferInlineBytes)
		{
			AnsiTempBufferAllocateHeap(buffer, nBytes);
		}
		else
		{
			*(int*)buffer = (int)At(buffer, 4);
		}
		return (sbyte*)*(int*)buffer;
	}

	internal static sbyte* AnsiTempBufferAllocate(ATL.AnsiTempBuffer* buffer, uint nElements)
	{
		// Ansi elements are one byte each, so the byte count equals the element count.
		return AnsiTempBufferAllocateBytes(buffer, MultiplyThrow(nElements, 1u));
	}

	internal static void* AllocMemory(uint nBytes)
	{
		return malloc(nBytes);
	}

	internal static void WideTempBufferAllocateHeap(ATL.WideTempBuffer* buffer, uint nBytes)
	{
		char* data = (char*)AllocMemory(nBytes);
		if (data == null)
		{
			ThrowHResult(E_OUTOFMEMORY);
		}
		*(int*)buffer = (int)data;
	}

	internal static char* WideTempBufferAllocateBytes(ATL.WideTempBuffer* buffer, uint nBytes)
	{
		if (nBytes > TempBufferInlineBytes)
		{
			WideTempBufferAllocateHeap(buffer, nBytes);
		}
		else
		{
			*(int*)buffer = (int)At(buffer, 4);
		}
		return (char*)*(int*)buffer;
	}

	/// <summary>
	/// Converts a Win32 error code into an HRESULT. Zero and values that already read as negative
	/// pass through unchanged. Otherwise the low 16 bits are kept and the facility and failure bits
	/// are added, so 534 (0x216) becomes 0x80070216.
	/// </summary>
	internal static int HRESULT_FROM_WIN32(uint x)
	{
		if ((int)x <= 0)
		{
			return (int)x;
		}
		return (int)((x & 0xFFFFu) | 0x70000u | 0x80000000u);
	}

	/// <summary>
	/// The product is computed in 64 bits so overflow can be detected. For example, 0x10000 times
	/// 0x10000 gives 2^32, which exceeds uint.MaxValue, so the overflow HRESULT is returned and
	/// *piResult is left untouched. Success returns 0.
	/// </summary>
	internal static int Multiply(uint* piResult, uint iLeft, uint iRight)
	{
		ulong product = iLeft * (ulong)iRight;
		if (product > uint.MaxValue)
		{
			return HRESULT_FROM_WIN32(ERROR_ARITHMETIC_OVERFLOW);
		}
		*piResult = (uint)product;
		return 0;
	}

	internal static char* WideTempBufferAllocate(ATL.WideTempBuffer* buffer, uint nElements)
	{
		// Wide characters take two bytes each. 64 characters need 128 bytes and stay inline, while
		// 65 need 130 and go to the heap.
		return WideTempBufferAllocateBytes(buffer, MultiplyThrow(nElements, 2u));
	}

	internal static char* WideTempBufferPointer(ATL.WideTempBuffer* buffer)
	{
		return (char*)*(int*)buffer;
	}

	internal static void WideTempBufferFreeHeap(ATL.WideTempBuffer* buffer)
	{
		FreeMemory((char*)*(int*)buffer);
	}

	/// <summary>
	/// Heap memory is freed only when the pointer differs from the inline storage address. This
	/// matches how WideTempBufferAllocateBytes chose between inline and heap storage.
	/// </summary>
	internal static void WideTempBufferRelease(ATL.WideTempBuffer* buffer)
	{
		if ((byte*)*(int*)buffer != At(buffer, 4))
		{
			WideTempBufferFreeHeap(buffer);
		}
	}

	internal static sbyte* AnsiTempBufferPointer(ATL.AnsiTempBuffer* buffer)
	{
		return (sbyte*)*(int*)buffer;
	}

	internal static void FreeMemory(void* p)
	{
		free(p);
	}

	internal static void AnsiTempBufferFreeHeap(ATL.AnsiTempBuffer* buffer)
	{
		FreeMemory((sbyte*)*(int*)buffer);
	}

	/// <summary>
	/// Frees only heap storage, with the same rule as WideTempBufferRelease. Releasing an inline
	/// buffer does nothing.
	/// </summary>
	internal static void AnsiTempBufferRelease(ATL.AnsiTempBuffer* buffer)
	{
		if ((byte*)*(int*)buffer != At(buffer, 4))
		{
			AnsiTempBufferFreeHeap(buffer);
		}
	}

	/// <summary>
	/// Unlike PointListGetNext, a null position throws here. The returned slot at byte 8 holds the
	/// element pointer, not the object itself.
	/// </summary>
	internal static CObject** ObListGetNext(CObList* list, __POSITION** rPosition)
	{
		CObList.CNode* node = (CObList.CNode*)*rPosition;
		if (node == null)
		{
			AfxThrowInvalidArgException();
		}
		*rPosition = (__POSITION*)*(int*)node;
		return (CObject**)At(node, 8);
	}

	internal static int ObListGetCount(CObList* list)
	{
		return *(int*)At(list, 12);
	}

	internal static int ObListIsEmpty(CObList* list)
	{
		return *(int*)At(list, 12) == 0 ? 1 : 0;
	}

	internal static __POSITION* ObListGetHeadPosition(CObList* list)
	{
		return (__POSITION*)*(int*)At(list, 4);
	}

	/// <summary>
	/// A short read raises an archive exception with code 3, so a caller never continues with a
	/// partly filled buffer.
	/// </summary>
	internal static void ArchiveEnsureRead(CArchive* ar, void* lpBuf, uint nCount)
	{
		uint read = ArchiveRead(ar, lpBuf, nCount);
		if (read != nCount)
		{
			AfxThrowArchiveException(ArchiveEndOfFile, null);
		}
	}

	/// <summary>
	/// Points are written or read as raw 24-byte records in chunks of at most MaxChunkElements. A
	/// count of zero with a null pointer is allowed because the loops never run. A nonzero count
	/// with a null pointer throws before any input or output.
	/// </summary>
	internal static void SerializePoints(CArchive* ar, CPointD* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		uint remaining = (uint)nCount;
		CPointD* current = pElements;
		// ArchiveIsStoring and ArchiveIsLoading test the same bit, so exactly one of the two
		// branches runs.
		if (ArchiveIsStoring(ar) != 0)
		{
			while (remaining > 0u)
			{
				uint chunk = remaining < MaxChunkElements ? remaining : MaxChunkElements;
				ArchiveWrite(ar, current, chunk * PointSize);
				remaining -= chunk;
				current = (CPointD*)((byte*)current + chunk * PointSize);
			}
		}
		else
		{
			while (remaining > 0u)
			{
				uint chunk = remaining < MaxChunkElements ? remaining : MaxChunkElements;
				// Each chunk must arrive in full. A truncated archive stops at the first short
				// chunk with an end-of-file archive exception.
				ArchiveEnsureRead(ar, current, chunk * PointSize);
				remaining -= chunk;
				current = (CPointD*)((byte*)current + chunk * PointSize);
			}
		}
	}

	internal static void* PlexData(CPlex* plex)
	{
		return At(plex, 8);
	}

	/// <summary>
	/// The size is ignored, and the given memory is returned so construction happens in place. The
	/// matching delete below has nothing to free.
	/// </summary>
	internal static void* PlacementNew(uint size, void* where)
	{
		return where;
	}

	internal static void PlacementDelete(void* memory, void* where)
	{
	}

	/// <summary>
	/// Signed and unsigned values share the same bits, so these wrappers reuse the unsigned and
	/// long archive routines without conversion.
	/// </summary>
	internal static CArchive* ArchiveReadShort(CArchive* ar, short* w)
	{
		return ArchiveReadUShort(ar, (ushort*)w);
	}

	internal static CArchive* ArchiveReadInt(CArchive* ar, int* i)
	{
		return ArchiveReadLong(ar, i);
	}

	internal static CArchive* ArchiveWriteShort(CArchive* ar, short w)
	{
		return ArchiveWriteUShort(ar, (ushort)w);
	}

	internal static CArchive* ArchiveWriteInt(CArchive* ar, int i)
	{
		return ArchiveWriteLong(ar, i);
	}

	internal static CArchive* ArchiveWriteBool(CArchive* ar, bool b)
	{
		// A bool is stored as one byte, 1 for true and 0 for false.
		return ArchiveWriteByte(ar, (byte)(b ? 1 : 0));
	}

	/// <summary>
	/// Out-of-memory gets a memory exception. Every other HRESULT, including the overflow code from
	/// Multiply, is raised as an OLE exception carrying that code.
	/// </summary>
	internal static void ThrowHResult(int hr)
	{
		if (hr == E_OUTOFMEMORY)
		{
			AfxThrowMemoryException();
		}
		else
		{
			AfxThrowOleException(hr);
		}
	}

	internal static int ArchiveIsLoading(CArchive* ar)
	{
		// Bit 0 of the archive's mode field at byte 24 marks loading. When it is clear, the
		// archive is storing.
		return (*(int*)At(ar, 24) & ArchiveLoadFlag) != 0 ? 1 : 0;
	}

	internal static int ArchiveIsStoring(CArchive* ar)
	{
		return (*(int*)At(ar, 24) & ArchiveLoadFlag) == 0 ? 1 : 0;
	}

	internal static AFX_CLASSINIT* ClassInit(AFX_CLASSINIT* init, CRuntimeClass* pNewClass)
	{
		AfxClassInit(pNewClass);
		return init;
	}

	internal static void ViewRelease(CMild_WinView* view)
	{
		ViewReleaseResources(view);
	}

	/// <summary>
	/// Selection changes only when the hit test returns a non-negative index. In that case the
	/// selection field is passed along with the value 2, and the whole view is repainted.
	/// </summary>
	internal static void SelectAtPoint(CMild_WinView* view, double mx, double my)
	{
		if (HitTestPoint(view, mx, my) >= 0)
		{
			SetSelection(view, 2, (int*)At(view, ViewSelectionOffset));
			RedrawView(view);
		}
	}

	internal static void PickSurveyPoint(CMild_WinView* view, double mx, double my)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		// A result of -1 means no survey point was found, and the view is left unchanged. On a
		// hit, the index is stored, both mark coordinates are reset to NoCoordinate, and the mode
		// becomes 3.
		int index = SokutenFindNearest((CSokuten*)At(doc, DocSokutenOffset), mx, my);
		if (index != -1)
		{
			*(int*)At(view, ViewSelectionOffset) = index;
			*(double*)At(view, ViewMarkXOffset) = NoCoordinate;
			*(double*)At(view, ViewMarkYOffset) = NoCoordinate;
			*ViewMode(view) = 3;
		}
	}

	internal static void PickLine(CMild_WinView* view, double mx, double my, int sw)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		int* pickedLine = (int*)At(view, ViewPickedLineOffset);
		*pickedLine = LineFind((CLine*)At(doc, DocLineOffset), mx, my, sw);
		if (*pickedLine != -1)
		{
			if (sw == 0)
			{
				OnLinePicked(view, *pickedLine);
			}
			else
			{
				OnLinePickedAlternate(view, *pickedLine);
			}
			*pickedLine = -1;
		}
	}

	internal static void DestroySuishinDialog(CSuishin* dialog)
	{
		DialogDestroy((CDialog*)dialog);
	}

	internal static void DestroySenEditDialog(CSen_Edit* dialog)
	{
		DialogDestroy((CDialog*)dialog);
	}

	internal static int RectContainsPoint(CRect* rect, tagPOINT point)
	{
		return PtInRect((tagRECT*)rect, point);
	}

	internal static int PenCreate(CPen* pen, int nPenStyle, int nWidth, uint crColor)
	{
		return GdiObjectAttach((CGdiObject*)pen, (void*)CreatePen(nPenStyle, nWidth, crColor));
	}

	internal static AFX_MSGMAP* AppGetMessageMap(CMild_WinApp* app)
	{
		return AppGetThisMessageMap();
	}

	internal static void DestroySplashDialog(CSplshDlg* dialog)
	{
		DialogDestroy((CDialog*)dialog);
	}

	internal static void DestroyAboutDialog(CAboutDlg* dialog)
	{
		DialogDestroy((CDialog*)dialog);
	}

	internal static void AboutDoDataExchange(CAboutDlg* dialog, CDataExchange* pDX)
	{
		WndDoDataExchange((CWnd*)dialog, pDX);
	}

	internal static AFX_MSGMAP* AboutGetMessageMap(CAboutDlg* dialog)
	{
		return AboutGetThisMessageMap();
	}

	internal static int AppExitInstance(CMild_WinApp* app)
	{
		// end_logout runs before the base exit code, and the base result becomes the return value.
		end_logout(ProtectType);
		return WinAppExitInstance((CWinApp*)app);
	}

	internal static bool StringNotEquals(ATL.CString* str1, sbyte* psz2)
	{
		return StringCompare(str1, psz2) != 0;
	}

	/// <summary>
	/// These recovery settings are fixed constants: a 5000 ms ping interval, a null parameter and
	/// zero restart flags.
	/// </summary>
	internal static uint GetApplicationRecoveryPingInterval(CWinApp* app)
	{
		return 5000u;
	}

	internal static void* GetApplicationRecoveryParameter(CWinApp* app)
	{
		return null;
	}

	internal static uint GetApplicationRestartFlags(CWinApp* app)
	{
		return 0u;
	}

	/// <summary>
	/// Each query below returns its own bit of the flags word at byte 172, not a normalized 0 or 1.
	/// With flags 0x30, for example, this returns 32 and ReopenPreviousFilesAtRestart returns 16.
	/// </summary>
	internal static int RestoreAutosavedFilesAtRestart(CWinApp* app)
	{
		return *(int*)At(app, AppRestartFlagsOffset) & 32;
	}

	internal static int ReopenPreviousFilesAtRestart(CWinApp* app)
	{
		return *(int*)At(app, AppRestartFlagsOffset) & 16;
	}

	internal static int SupportsAutosaveAtInterval(CWinApp* app)
	{
		return *(int*)At(app, AppRestartFlagsOffset) & 8;
	}

	internal static int SupportsAutosaveAtRestart(CWinApp* app)
	{
		return *(int*)At(app, AppRestartFlagsOffset) & 4;
	}

	internal static int SupportsApplicationRecovery(CWinApp* app)
	{
		return *(int*)At(app, AppRestartFlagsOffset) & 2;
	}

	internal static int SupportsRestartManager(CWinApp* app)
	{
		return *(int*)At(app, AppRestartFlagsOffset) & 1;
	}

	internal static bool StringEquals(ATL.CString* str1, sbyte* psz2)
	{
		return StringCompare(str1, psz2) == 0;
	}

	internal static ATL.CTime* TimeInit(ATL.CTime* time, long value)
	{
		*(long*)time = value;
		return time;
	}

	internal static ATL.CTime* TimeInitNow(ATL.CTime* time)
	{
		TimeInit(time, _time64(null));
		return time;
	}

	internal static void WndDrawMenuBar(CWnd* wnd)
	{
		// The window handle is read from byte 32 of the window object and passed straight to the
		// Win32 call. The same applies to the menu handle at byte 4.
		DrawMenuBar((HWND__*)*(int*)At(wnd, WndHandleOffset));
	}

	internal static int MenuDeleteItem(CMenu* menu, uint nPosition, uint nFlags)
	{
		return DeleteMenu((HMENU__*)*(int*)At(menu, MenuHandleOffset), nPosition, nFlags);
	}

	internal static void WndUpdateWindow(CWnd* wnd)
	{
		UpdateWindow((HWND__*)*(int*)At(wnd, WndHandleOffset));
	}

	internal static void WndDragAcceptFiles(CWnd* wnd, int bAccept)
	{
		DragAcceptFiles((HWND__*)*(int*)At(wnd, WndHandleOffset), bAccept);
	}

	internal static int MessageBox(HWND__* hWnd, sbyte* lpText, sbyte* lpCaption, uint uType)
	{
		return MessageBoxA(hWnd, lpText, lpCaption, uType);
	}

	internal static CRuntimeClass* DocGetBaseClass()
	{
		return DocumentGetThisClass();
	}

	internal static AFX_MSGMAP* DocGetMessageMap(CMild_WinDoc* doc)
	{
		return DocGetThisMessageMap();
	}

	/// <summary>
	/// The embedded members are torn down in place, in declaration order from information through
	/// average area. None of them is freed as a separate allocation.
	/// </summary>
	internal static void DocDestroyMembers(CMild_WinDoc* doc)
	{
		MildInfDestroy((CMild_Inf*)At(doc, DocInfOffset));
		SokutenDestroy((CSokuten*)At(doc, DocSokutenOffset));
		LineDestroy((CLine*)At(doc, DocLineOffset));
		BlockDestroy((CBlock*)At(doc, DocBlockOffset));
		BlkSamDestroy((CBlkSam*)At(doc, DocBlkSamOffset));
		MojiDestroy((CMoji*)At(doc, DocMojiOffset));
		CalAreaDestroy((CCalArea*)At(doc, DocCalAreaOffset));
		AveAreaDestroy((CAveArea*)At(doc, DocAveAreaOffset));
	}

	internal static void DocSetPathName(CMild_WinDoc* doc, sbyte* lpszPathName, int bAddToMRU)
	{
		// A copy of the path is kept in the document's own string at DocPathOffset before the base
		// call. DocumentGetPathName reads a different field at byte 36.
		StringAssign((ATL.CString*)At(doc, DocPathOffset), lpszPathName);
		DocumentSetPathName((CDocument*)doc, lpszPathName, bAddToMRU);
	}

	internal static void DocumentDefaultHandler1(CDocument* doc)
	{
	}

	internal static void DocumentDefaultHandler2(CDocument* doc)
	{
	}

	internal static void DocumentDefaultHandler3(CDocument* doc)
	{
	}

	internal static void DocumentDefaultHandler4(CDocument* doc)
	{
	}

	internal static void DocumentDefaultHandler5(CDocument* doc)
	{
	}

	/// <summary>
	/// The modified flag is a plain int at byte 72, shared with DocumentIsModified. Setting it
	/// triggers nothing else.
	/// </summary>
	internal static void DocumentSetModifiedFlag(CDocument* doc, int bModified)
	{
		*(int*)At(doc, 72) = bModified;
	}

	internal static void DocumentDefaultHandler6(CDocument* doc)
	{
	}

	internal static void* DocumentAdapterGetHandle(CDocument.CDocumentAdapter* adapter)
	{
		return (void*)*(int*)At(adapter, 8);
	}

	internal static int DocumentIsModified(CDocument* doc)
	{
		return *(int*)At(doc, 72);
	}

	internal static ATL.CString* DocumentGetTitle(CDocument* doc)
	{
		return (ATL.CString*)At(doc, 32);
	}

	internal static ATL.CString* DocumentGetPathName(CDocument* doc)
	{
		return (ATL.CString*)At(doc, 36);
	}

	internal static int CopyFile(sbyte* lpExistingFileName, sbyte* lpNewFileName, int bFailIfExists)
	{
		return CopyFileA(lpExistingFileName, lpNewFileName, bFailIfExists);
	}

	internal static CArchive* ArchiveReadUInt(CArchive* ar, uint* u)
	{
		return ArchiveReadLong(ar, (int*)u);
	}

	internal static CRuntimeClass* ViewGetBaseClass()
	{
		return ScrollViewGetThisClass();
	}

	internal static AFX_MSGMAP* ViewGetMessageMap(CMild_WinView* view)
	{
		return ViewGetThisMessageMap();
	}

	internal static int ViewPreCreateWindow(CMild_WinView* view, tagCREATESTRUCTA* cs)
	{
		return BaseViewPreCreateWindow((CView*)view, cs);
	}

	internal static void ViewOnBeginPrinting(CMild_WinView* view, CDC* pDC, CPrintInfo* pInfo)
	{
	}

	internal static void ViewOnPrint(CMild_WinView* view, CDC* pDC, CPrintInfo* pInfo)
	{
		// The device context and print info are not used. Printing prepares the document and then
		// prints the page from the view's own state.
		CMild_WinDoc* doc = ViewGetDocument(view);
		DocPrepare(doc);
		ViewPrintPage(view);
	}

	internal static void ViewOnSize(CMild_WinView* view, uint nType, int cx, int cy)
	{
		// The base scroll view handles the resize first. The new client width and height are then
		// cached on the view for later drawing.
		BaseScrollViewOnSize((CScrollView*)view, nType, cx, cy);
		*(int*)At(view, ViewWidthOffset) = cx;
		*(int*)At(view, ViewHeightOffset) = cy;
	}

	internal static void ViewOnNcMouseMove(CMild_WinView* view, uint nHitTest, CPoint point)
	{
		// Mode 16 drops back to mode 15 when the mouse moves over the non-client area, and the
		// cursor is reset to the one ViewOnSetCursor uses for mode 15.
		if (*ViewMode(view) == 16)
		{
			*ViewMode(view) = 15;
			SetCursor(WinAppLoadCursor(AfxGetApp(), 223u));
		}
		WndOnNcMouseMove((CWnd*)view, nHitTest, point);
	}

	internal static int ViewOnSetCursor(CMild_WinView* view, CWnd* pWnd, uint nHitTest, uint message)
	{
		// The cursor is chosen from the current mode: modes 10 and 20 share one cursor, modes 15
		// and 16 each have their own, and every other mode gets the default. Returning 1 reports
		// the cursor as set.
		if (*ViewMode(view) == 10 || *ViewMode(view) == 20)
		{
			SetCursor(WinAppLoadCursor(AfxGetApp(), 135u));
		}
		else if (*ViewMode(view) == 15)
		{
			SetCursor(WinAppLoadCursor(AfxGetApp(), 223u));
		}
		else if (*ViewMode(view) == 16)
		{
			SetCursor(WinAppLoadCursor(AfxGetApp(), 224u));
		}
		else
		{
			SetCursor(WinAppLoadCursor(AfxGetApp(), 134u));
		}
		return 1;
	}

	internal static void ViewOnPrepareDC(CMild_WinView* view, CDC* pDC, CPrintInfo* pInfo)
	{
		BaseViewOnPrepareDC((CView*)view, pDC, pInfo);
	}

	internal static void ViewEnterMode10(CMild_WinView* view)
	{
		// The previous mode is saved only when leaving a mode outside 10, 20 and 15. Moving
		// between those three keeps the earlier mode. For example, from mode 3, entering 10 saves
		// 3, and entering 15 afterwards still leaves 3 saved.
		if (*ViewMode(view) != 10 && *ViewMode(view) != 20 && *ViewMode(view) != 15)
		{
			*(int*)At(view, ViewPreviousModeOffset) = *ViewMode(view);
		}
		*ViewMode(view) = 10;
	}

	internal static void ViewEnterMode20(CMild_WinView* view)
	{
		if (*ViewMode(view) != 10 && *ViewMode(view) != 20 && *ViewMode(view) != 15)
		{
			*(int*)At(view, ViewPreviousModeOffset) = *ViewMode(view);
		}
		*ViewMode(view) = 20;
	}

	internal static void ViewEnterMode15(CMild_WinView* view)
	{
		if (*ViewMode(view) != 10 && *ViewMode(view) != 20 && *ViewMode(view) != 15)
		{
			*(int*)At(view, ViewPreviousModeOffset) = *ViewMode(view);
		}
		*ViewMode(view) = 15;
	}

	internal static void RedrawView(CMild_WinView* view)
	{
		// A null rectangle with erase set repaints the whole client area.
		WndInvalidateRect((CWnd*)view, null, 1);
	}

	internal static void ViewEnterMode30(CMild_WinView* view)
	{
		*ViewMode(view) = 30;
	}

	internal static void ViewEnterMode32(CMild_WinView* view)
	{
		*ViewMode(view) = 32;
	}

	internal static void ViewToggleDisplayFlag0(CMild_WinView* view)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		// Any nonzero byte becomes 0 and zero becomes 1, then the view is repainted. The four
		// handlers below do the same for bytes 221 to 224.
		byte* flag = At(doc, 220);
		*flag = (byte)(*flag == 0 ? 1 : 0);
		WndInvalidateRect((CWnd*)view, null, 1);
	}

	internal static void ViewToggleDisplayFlag1(CMild_WinView* view)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		byte* flag = At(doc, 221);
		*flag = (byte)(*flag == 0 ? 1 : 0);
		WndInvalidateRect((CWnd*)view, null, 1);
	}

	internal static void ViewToggleDisplayFlag2(CMild_WinView* view)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		byte* flag = At(doc, 222);
		*flag = (byte)(*flag == 0 ? 1 : 0);
		WndInvalidateRect((CWnd*)view, null, 1);
	}

	internal static void ViewToggleDisplayFlag3(CMild_WinView* view)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		byte* flag = At(doc, 223);
		*flag = (byte)(*flag == 0 ? 1 : 0);
		WndInvalidateRect((CWnd*)view, null, 1);
	}

	internal static void ViewToggleDisplayFlag4(CMild_WinView* view)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		byte* flag = At(doc, 224);
		*flag = (byte)(*flag == 0 ? 1 : 0);
		WndInvalidateRect((CWnd*)view, null, 1);
	}

	internal static void ViewToggleRotation(CMild_WinView* view)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		// While the rotated flag is 0, the view angle is saved and the screen is turned to the
		// negative of the document angle. Otherwise, the saved angle is set to NoRotation and the
		// document angle is taken back from the view angle. The rotated flag is not changed here.
		// In both cases the view repaints and enters mode 80.
		if (*(int*)At(doc, DocRotatedOffset) == 0)
		{
			*(double*)At(doc, DocSavedAngleOffset) = *(double*)At(doc, DocViewAngleOffset);
			CGamen_SetAngle((CGamen*)At(view, ViewGamenOffset), -*(double*)At(doc, DocAngleOffset));
			*(double*)At(doc, DocViewAngleOffset) = -*(double*)At(doc, DocAngleOffset);
		}
		else
		{
			*(double*)At(doc, DocSavedAngleOffset) = NoRotation;
			*(double*)At(doc, DocAngleOffset) = -*(double*)At(doc, DocViewAngleOffset);
		}
		WndInvalidateRect((CWnd*)view, null, 1);
		*ViewMode(view) = 80;
	}

	internal static void DestroySysJikanDialog(CSys_Jikan* dialog)
	{
		DialogDestroy((CDialog*)dialog);
	}

	internal static void ViewEnterMode1(CMild_WinView* view)
	{
		*ViewMode(view) = 1;
	}

	/// <summary>
	/// Both halves of the selection pair, at bytes 440 and 444, are cleared to -1 so the new mode
	/// starts with nothing selected.
	/// </summary>
	internal static void ViewEnterMode200(CMild_WinView* view)
	{
		*(int*)At(view, ViewSelectionOffset) = -1;
		*(int*)At(view, ViewSelectionOffset + 4) = -1;
		*ViewMode(view) = 200;
	}

	internal static void ViewEnterMode380(CMild_WinView* view)
	{
		*ViewMode(view) = 380;
		*(int*)At(view, ViewSelectionOffset) = -1;
		*(int*)At(view, ViewSelectionOffset + 4) = -1;
	}

	internal static void ViewEnterMode381(CMild_WinView* view)
	{
		*ViewMode(view) = 381;
	}

	internal static void ViewEnterMode383(CMild_WinView* view)
	{
		*ViewMode(view) = 383;
		*(int*)At(view, ViewSelectionOffset) = -1;
		*(int*)At(view, ViewSelectionOffset + 4) = -1;
	}

	internal static void ViewEnterMode384(CMild_WinView* view)
	{
		*ViewMode(view) = 384;
		*(int*)At(view, ViewSelectionOffset) = -1;
		*(int*)At(view, ViewSelectionOffset + 4) = -1;
	}

	internal static void ViewEnterMode2(CMild_WinView* view)
	{
		*ViewMode(view) = 2;
	}

	internal static void ViewEnterMode300(CMild_WinView* view)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		*ViewMode(view) = 300;
		*(int*)At(view, ViewSelectionOffset) = -1;
		*(int*)At(view, ViewSelectionOffset + 4) = -1;
		// The document's edit target is reset to 0 after the mode and selection are set.
		DocSetEditTarget(doc, 0);
	}

	internal static void ViewEnterMode310(CMild_WinView* view)
	{
		*ViewMode(view) = 310;
		*(int*)At(view, ViewSelectionOffset) = -1;
		*(int*)At(view, ViewSelectionOffset + 4) = -1;
	}

	internal static void ViewEnterMode320(CMild_WinView* view)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		*ViewMode(view) = 320;
		DocSetEditTarget(doc, 0);
	}

	internal static void ViewEnterMode101(CMild_WinView* view)
	{
		*ViewMode(view) = 101;
	}

	internal static void ViewEnterMode102(CMild_WinView* view)
	{
		*ViewMode(view) = 102;
	}

	internal static void ViewEnterMode41(CMild_WinView* view)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		*ViewMode(view) = 41;
		DocSetEditTarget(doc, 0);
	}

	internal static void ViewEnterMode50(CMild_WinView* view)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		*ViewMode(view) = 50;
		*(int*)At(view, ViewSelectionOffset) = -1;
		*(int*)At(view, ViewSelectionOffset + 4) = -1;
		DocSetEditTarget(doc, 0);
	}

	internal static void ViewEnterMode51(CMild_WinView* view)
	{
		*ViewMode(view) = 51;
	}

	internal static void ViewEnterMode133(CMild_WinView* view)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		*ViewMode(view) = 133;
		*(int*)At(view, ViewSelectionOffset) = -1;
		*(int*)At(view, ViewSelectionOffset + 4) = -1;
		DocSetEditTarget(doc, 0);
	}

	internal static void ViewEnterMode131(CMild_WinView* view)
	{
		*ViewMode(view) = 131;
	}

	internal static void ViewEnterMode70(CMild_WinView* view)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		*ViewMode(view) = 70;
		// Modes 70 and 71 set edit targets 7 and 6 instead of resetting to 0.
		DocSetEditTarget(doc, 7);
	}

	internal static void ViewEnterMode71(CMild_WinView* view)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		*ViewMode(view) = 71;
		DocSetEditTarget(doc, 6);
	}

	/// <summary>
	/// Modes 60, 61 and 90 clear the first pick index at byte 460, and modes 75 to 77 clear the
	/// second at byte 464, so each starts with no pick.
	/// </summary>
	internal static void ViewEnterMode60(CMild_WinView* view)
	{
		*ViewMode(view) = 60;
		*(int*)At(view, ViewPickIndexOffset) = -1;
	}

	internal static void ViewEnterMode61(CMild_WinView* view)
	{
		*ViewMode(view) = 61;
		*(int*)At(view, ViewPickIndexOffset) = -1;
	}

	internal static void ViewEnterMode90(CMild_WinView* view)
	{
		*ViewMode(view) = 90;
		*(int*)At(view, ViewPickIndexOffset) = -1;
	}

	internal static void ViewEnterMode75(CMild_WinView* view)
	{
		*ViewMode(view) = 75;
		*(int*)At(view, ViewSecondPickIndexOffset) = -1;
	}

	internal static void ViewEnterMode76(CMild_WinView* view)
	{
		*ViewMode(view) = 76;
		*(int*)At(view, ViewSecondPickIndexOffset) = -1;
	}

	internal static void ViewEnterMode77(CMild_WinView* view)
	{
		*ViewMode(view) = 77;
		*(int*)At(view, ViewSecondPickIndexOffset) = -1;
	}

	internal static void ViewEnterMode205(CMild_WinView* view)
	{
		*ViewMode(view) = 205;
	}

	internal static void ViewEnterMode230(CMild_WinView* view)
	{
		*ViewMode(view) = 230;
	}

	internal static void ViewEnterMode121(CMild_WinView* view)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		*ViewMode(view) = 121;
		*(int*)At(view, ViewStepOffset) = 0;
		// The step counter restarts at 0. The view repaints only when the document's shown flag
		// changes from 0 to 1, and entering again while it is already 1 draws nothing.
		if (*(int*)At(doc, DocStepShownOffset) == 0)
		{
			*(int*)At(doc, DocStepShownOffset) = 1;
			WndInvalidateRect((CWnd*)view, null, 1);
		}
	}
}
