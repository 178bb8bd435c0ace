internal static unsafe partial class Module1
{
	const int ViewDocumentOffset = 64;
	const int ViewPenStyleOffset = 856;
	const int ViewPenOffset = 860;
	const int ViewPenColorOffset = 868;
	const int ViewResultSwOffset = 872;
	const int ViewResultNoOffset = 876;
	const int ViewDashOffset = 880;
	const int ViewHitOffset = 888;
	const int ViewPageOffset = 892;
	const int DocEditTargetOffset = 2028;
	const int DocMapOffset = 1288;
	const int DocDrawCountOffset = 1944;
	const int SokutenZokuseiSize = 88;
	const int LineZokuseiSize = 144;
	const double PickDistance = 1.0;

	internal static int ProtectType;
	internal static FILE* p_df;
	internal static bool ejj;
	/// <summary>
	/// The ten drawing tables: arrays of 4-byte pointers to their records, counted by doc+1944.
	/// </summary>
	internal static int Ltype, Layer, Dline, Plline, Aploff, Delips, Gcir, Arohd, Vkanji, Jun;

	/// <summary>
	/// The licence is checked first. Without a key the refusal is shown and the program ends with
	/// 1; the application, its document and view are made only behind the check.
	/// </summary>
	internal static int Main()
	{
		if (key_login() != 0)
		{
			sbyte* text = NewAnsi("The protection key was not found. The program cannot start.");
			MessageBox(null, text, null, 16u);
			free(text);
			return 1;
		}
		CMild_WinApp* app = AppCreate();
		AppOpenDocument(app);
		tagMSG msg;
		while (GetMessageA(&msg, null, 0u, 0u) != 0)
		{
			DispatchMessage(&msg);
		}
		return AppExitInstance(app);
	}

	internal static CMild_WinApp* AppCreate()
	{
		CMild_WinApp* app = (CMild_WinApp*)OperatorNew((uint)sizeof(CMild_WinApp));
		WinAppConstruct((CWinApp*)app);
		ibf();
		return app;
	}

	/// <summary>
	/// Makes the main frame, the document and its view: the view is the frame's child, keeps the
	/// document pointer and has its CGamen at view+184 with a scale of 1.
	/// </summary>
	internal static CMild_WinView* AppOpenDocument(CMild_WinApp* app)
	{
		CMainFrame* frame = (CMainFrame*)OperatorNew((uint)sizeof(CMainFrame));
		WndCreate((CWnd*)frame, null, 0, null);
		CMild_WinDoc* doc = (CMild_WinDoc*)OperatorNew((uint)sizeof(CMild_WinDoc));
		CMild_WinView* view = (CMild_WinView*)OperatorNew((uint)sizeof(CMild_WinView));
		WndCreate((CWnd*)view, (CWnd*)frame, 0xE900, null);
		*(int*)At(view, ViewDocumentOffset) = (int)doc;
		*(int*)At(view, ViewPickedLineOffset) = -1;
		*(int*)At(view, ViewSelectionOffset) = -1;
		*(int*)At(view, ViewSelectionOffset + 4) = -1;
		*(double*)At(view, 776) = 1d;
		*(double*)At(view, 784) = 1d;
		CGamen_SetScale((CGamen*)At(view, ViewGamenOffset), 1d);
		return view;
	}

	internal static CMild_WinDoc* ViewGetDocument(CMild_WinView* view)
	{
		return (CMild_WinDoc*)*(int*)At(view, ViewDocumentOffset);
	}

	static readonly int[] messageMaps = new int[23];

	/// <summary>
	/// A class's message map in its plainest form: the link to the base map and an entry list
	/// that holds only its end mark (the command ids are not part of this source).
	/// </summary>
	static AFX_MSGMAP* MessageMap(int index)
	{
		if (messageMaps[index] == 0)
		{
			int map = (int)OperatorNew(8 + 24);
			*(int*)map = (int)CCmdTargetGetThisMessageMap();
			*(int*)(map + 4) = map + 8;
			messageMaps[index] = map;
		}
		return (AFX_MSGMAP*)messageMaps[index];
	}

	internal static AFX_MSGMAP* CKaku_Idou_GetThisMessageMap() => MessageMap(0);
	internal static AFX_MSGMAP* MainFrameGetThisMessageMap() => MessageMap(1);
	internal static AFX_MSGMAP* ViewGetThisMessageMap() => MessageMap(2);
	internal static AFX_MSGMAP* DocGetThisMessageMap() => MessageMap(3);
	internal static AFX_MSGMAP* AppGetThisMessageMap() => MessageMap(4);
	internal static AFX_MSGMAP* AboutGetThisMessageMap() => MessageMap(5);
	internal static AFX_MSGMAP* CMojiDlg_GetThisMessageMap() => MessageMap(6);
	internal static AFX_MSGMAP* CPrgrsDlg_GetThisMessageMap() => MessageMap(7);
	internal static AFX_MSGMAP* CSen_Edit_GetThisMessageMap() => MessageMap(8);
	internal static AFX_MSGMAP* CSen_settei_GetThisMessageMap() => MessageMap(9);
	internal static AFX_MSGMAP* CSplshDlg_GetThisMessageMap() => MessageMap(10);
	internal static AFX_MSGMAP* CSuishin_GetThisMessageMap() => MessageMap(11);
	internal static AFX_MSGMAP* CSuishin2_GetThisMessageMap() => MessageMap(12);
	internal static AFX_MSGMAP* CSys_Color_GetThisMessageMap() => MessageMap(13);
	internal static AFX_MSGMAP* CSys_Jikan_GetThisMessageMap() => MessageMap(14);
	internal static AFX_MSGMAP* CSys_Keisan_GetThisMessageMap() => MessageMap(15);
	internal static AFX_MSGMAP* CSys_Zumen_GetThisMessageMap() => MessageMap(16);
	internal static AFX_MSGMAP* CTen_idou_GetThisMessageMap() => MessageMap(17);
	internal static AFX_MSGMAP* CTen_Tuika_GetThisMessageMap() => MessageMap(18);
	internal static AFX_MSGMAP* CToolDlg_GetThisMessageMap() => MessageMap(19);
	internal static AFX_MSGMAP* CUserSetDlg_GetThisMessageMap() => MessageMap(20);
	internal static AFX_MSGMAP* CWait_GetThisMessageMap() => MessageMap(21);
	internal static AFX_MSGMAP* Czahyou_jiku_GetThisMessageMap() => MessageMap(22);

	static readonly int[] recordClasses = new int[28];

	/// <summary>
	/// The runtime class of a record: its name, size, schema 4 and its Serialize.
	/// </summary>
	static CRuntimeClass* RecordClass(int index, string name, int size, void* serialize)
	{
		return AfxSerialClass(ref recordClasses[index], name, size, 4u, serialize, iog());
	}

	internal static CRuntimeClass* CPointD_GetThisClass() => RecordClass(0, "CPointD", sizeof(CPointD), (delegate*<CPointD*, CArchive*, uint, void>)&CPointD_Serialize);
	internal static CRuntimeClass* CPointF_GetThisClass() => RecordClass(1, "CPointF", sizeof(CPointF), (delegate*<CPointF*, CArchive*, uint, void>)&CPointF_Serialize);
	internal static CRuntimeClass* CMild_Inf_GetThisClass() => RecordClass(2, "CMild_Inf", sizeof(CMild_Inf), null);
	internal static CRuntimeClass* CSokutenZokusei_GetThisClass() => RecordClass(3, "CSokutenZokusei", sizeof(CSokutenZokusei), (delegate*<CSokutenZokusei*, CArchive*, uint, void>)&CSokutenZokusei_Serialize);
	internal static CRuntimeClass* CSokuten_GetThisClass() => RecordClass(4, "CSokuten", sizeof(CSokuten), null);
	internal static CRuntimeClass* CLineZokusei_GetThisClass() => RecordClass(5, "CLineZokusei", sizeof(CLineZokusei), (delegate*<CLineZokusei*, CArchive*, uint, void>)&CLineZokusei_Serialize);
	internal static CRuntimeClass* CLine_GetThisClass() => RecordClass(6, "CLine", sizeof(CLine), null);
	internal static CRuntimeClass* CBlockZokusei_GetThisClass() => RecordClass(7, "CBlockZokusei", sizeof(CBlockZokusei), (delegate*<CBlockZokusei*, CArchive*, uint, void>)&CBlockZokusei_Serialize);
	internal static CRuntimeClass* CBlock_GetThisClass() => RecordClass(8, "CBlock", sizeof(CBlock), null);
	internal static CRuntimeClass* CBlkSamZokusei_GetThisClass() => RecordClass(9, "CBlkSamZokusei", sizeof(CBlkSamZokusei), (delegate*<CBlkSamZokusei*, CArchive*, uint, void>)&CBlkSamZokusei_Serialize);
	internal static CRuntimeClass* CBlkSam_GetThisClass() => RecordClass(10, "CBlkSam", sizeof(CBlkSam), null);
	internal static CRuntimeClass* CBlkEr_GetThisClass() => RecordClass(11, "CBlkEr", sizeof(CBlkEr), (delegate*<CBlkEr*, CArchive*, uint, void>)&CBlkEr_Serialize);
	internal static CRuntimeClass* CBlkXY_GetThisClass() => RecordClass(12, "CBlkXY", sizeof(CBlkXY), null);
	internal static CRuntimeClass* CMoji_GetThisClass() => RecordClass(13, "CMoji", sizeof(CMoji), null);
	internal static CRuntimeClass* CCalArea_GetThisClass() => RecordClass(14, "CCalArea", sizeof(CCalArea), (delegate*<CCalArea*, CArchive*, uint, void>)&CCalArea_Serialize);
	internal static CRuntimeClass* CAveArea_GetThisClass() => RecordClass(15, "CAveArea", sizeof(CAveArea), (delegate*<CAveArea*, CArchive*, uint, void>)&CAveArea_Serialize);
	internal static CRuntimeClass* CCalValue_GetThisClass() => RecordClass(16, "CCalValue", sizeof(CCalValue), (delegate*<CCalValue*, CArchive*, uint, void>)&CCalValue_Serialize);
	internal static CRuntimeClass* CBndValue_GetThisClass() => RecordClass(17, "CBndValue", sizeof(CBndValue), (delegate*<CBndValue*, CArchive*, uint, void>)&CBndValue_Serialize);
	internal static CRuntimeClass* CDigitalMap_GetThisClass() => RecordClass(18, "CDigitalMap", sizeof(CDigitalMap), null);
	internal static CRuntimeClass* CContPara_GetThisClass() => RecordClass(19, "CContPara", sizeof(CContPara), null);
	internal static CRuntimeClass* CContHgtPos_GetThisClass() => RecordClass(20, "CContHgtPos", sizeof(CContHgtPos), null);
	internal static CRuntimeClass* CContPoint_GetThisClass() => RecordClass(21, "CContPoint", sizeof(CContPoint), (delegate*<CContPoint*, CArchive*, uint, void>)&CContPoint_Serialize);
	internal static CRuntimeClass* CContPolyLine_GetThisClass() => RecordClass(22, "CContPolyLine", sizeof(CContPolyLine), (delegate*<CContPolyLine*, CArchive*, uint, void>)&CContPolyLine_Serialize);
	internal static CRuntimeClass* CContGroup_GetThisClass() => RecordClass(23, "CContGroup", sizeof(CContGroup), (delegate*<CContGroup*, CArchive*, uint, void>)&CContGroup_Serialize);
	internal static CRuntimeClass* CHCheckPoint_GetThisClass() => RecordClass(24, "CHCheckPoint", sizeof(CHCheckPoint), null);
	internal static CRuntimeClass* CHCheckLine_GetThisClass() => RecordClass(25, "CHCheckLine", sizeof(CHCheckLine), null);
	internal static CRuntimeClass* CTriLineZokusei_GetThisClass() => RecordClass(26, "CTriLineZokusei", sizeof(CTriLineZokusei), (delegate*<CTriLineZokusei*, CArchive*, uint, void>)&CTriLineZokusei_Serialize);
	internal static CRuntimeClass* CTriLine_GetThisClass() => RecordClass(27, "CTriLine", sizeof(CTriLine), (delegate*<CTriLine*, CArchive*, uint, void>)&CTriLine_Serialize);

	/// <summary>
	/// The kind being edited is kept in its own slot, doc+2028, after the document's last member.
	/// </summary>
	internal static void DocSetEditTarget(CMild_WinDoc* doc, int target)
	{
		*(int*)At(doc, DocEditTargetOffset) = target;
	}

	/// <summary>
	/// Before printing, the map's height and value ranges are brought up to date for the legend.
	/// </summary>
	internal static void DocPrepare(CMild_WinDoc* doc)
	{
		CDigitalMap_CalcKoudoRange((CDigitalMap*)At(doc, DocMapOffset));
		CDigitalMap_CalcKdRange((CDigitalMap*)At(doc, DocMapOffset));
	}

	/// <summary>
	/// Accepts (DocAcceptPending) or rejects (DocRejectPending) the pending cell states of the kind being edited, the edit
	/// target.
	/// </summary>
	internal static void DocAcceptPending(CMild_WinDoc* doc)
	{
		CDigitalMap_AcceptPending((CDigitalMap*)At(doc, DocMapOffset), *(int*)At(doc, DocEditTargetOffset));
	}

	internal static void DocRejectPending(CMild_WinDoc* doc)
	{
		CDigitalMap_RejectPending((CDigitalMap*)At(doc, DocMapOffset), *(int*)At(doc, DocEditTargetOffset));
	}

	/// <summary>
	/// The information block holds the document's text, at doc+372.
	/// </summary>
	internal static void MildInfDestroy(CMild_Inf* inf)
	{
		StringDestruct((ATL.CString*)At(inf, 156));
	}

	/// <summary>
	/// Frees the element array of a survey point, line, block or sample list (count at 4, array at
	/// 16) and empties it.
	/// </summary>
	static void FreeElements(void* list)
	{
		ild((void*)*(int*)At(list, 16));
		*(int*)At(list, 16) = 0;
		*(int*)At(list, 4) = 0;
	}

	internal static void SokutenDestroy(CSokuten* sokuten)
	{
		for (int i = 0; i < CSokuten_GetCount(sokuten); i++)
		{
			StringDestruct((ATL.CString*)(*(int*)At(sokuten, 16) + i * SokutenZokuseiSize + 32));
		}
		FreeElements(sokuten);
	}

	internal static void LineDestroy(CLine* line)
	{
		FreeElements(line);
	}

	internal static void BlockDestroy(CBlock* block)
	{
		FreeElements(block);
	}

	internal static void BlkSamDestroy(CBlkSam* blkSam)
	{
		FreeElements(blkSam);
	}

	/// <summary>
	/// The text list keeps only its count and number, so nothing is freed.
	/// </summary>
	internal static void MojiDestroy(CMoji* moji)
	{
		moji->cnt = 0;
	}

	internal static void CalAreaDestroy(CCalArea* area)
	{
		CCalArea_Reset(area);
	}

	internal static void AveAreaDestroy(CAveArea* area)
	{
		CAveArea_FreeLine(area);
		CAveArea_RemoveAll(area);
	}

	/// <summary>
	/// The index of the survey point nearest to (mx, my), or -1 when there is none.
	/// </summary>
	internal static int SokutenFindNearest(CSokuten* sokuten, double mx, double my)
	{
		int nearest = -1;
		double best = 0d;
		for (int i = 0; i < CSokuten_GetCount(sokuten); i++)
		{
			byte* point = (byte*)(*(int*)At(sokuten, 16) + i * SokutenZokuseiSize);
			double dx = *(double*)(point + 16) - mx;
			double dy = *(double*)(point + 24) - my;
			if (nearest == -1 || dx * dx + dy * dy < best)
			{
				nearest = i;
				best = dx * dx + dy * dy;
			}
		}
		return nearest;
	}

	/// <summary>
	/// The index of the line whose foot from (mx, my) falls on it within PickDistance, the nearest
	/// when several do, or -1.
	/// </summary>
	internal static int LineFind(CLine* line, double mx, double my, int sw)
	{
		int found = -1;
		double best = PickDistance;
		for (int i = 0; i < CLine_GetCount(line); i++)
		{
			byte* zokusei = (byte*)(*(int*)At(line, 16) + i * LineZokuseiSize);
			double xk, yk;
			if (dcal_asi(*(double*)(zokusei + 16), *(double*)(zokusei + 24), *(double*)(zokusei + 40), *(double*)(zokusei + 48), mx, my, &xk, &yk, sw) != 0)
			{
				continue;
			}
			double distance = sqrt((xk - mx) * (xk - mx) + (yk - my) * (yk - my));
			if (distance <= best)
			{
				found = i;
				best = distance;
			}
		}
		return found;
	}

	/// <summary>
	/// Keeps which result hkk and hkl show, then redraws.
	/// </summary>
	internal static void ViewSetResult(CMild_WinView* view, int sw, int no)
	{
		*(int*)At(view, ViewResultSwOffset) = sw;
		*(int*)At(view, ViewResultNoOffset) = no;
		RedrawView(view);
	}

	/// <summary>
	/// The survey point within PickDistance of (mx, my), kept as the view's hit, or -1.
	/// </summary>
	internal static int HitTestPoint(CMild_WinView* view, double mx, double my)
	{
		CSokuten* sokuten = (CSokuten*)At(ViewGetDocument(view), DocSokutenOffset);
		int hit = SokutenFindNearest(sokuten, mx, my);
		if (hit != -1)
		{
			byte* point = (byte*)(*(int*)At(sokuten, 16) + hit * SokutenZokuseiSize);
			if (sqrt(pow(*(double*)(point + 16) - mx, 2d) + pow(*(double*)(point + 24) - my, 2d)) > PickDistance)
			{
				hit = -1;
			}
		}
		*(int*)At(view, ViewHitOffset) = hit;
		return hit;
	}

	/// <summary>
	/// Puts the view's hit into the first free (-1) of count selection slots; when all are taken
	/// the oldest gives way.
	/// </summary>
	internal static void SetSelection(CMild_WinView* view, int count, int* selection)
	{
		int i = 0;
		while (i < count - 1 && selection[i] != -1)
		{
			i++;
		}
		if (selection[i] != -1)
		{
			for (int j = 0; j < count - 1; j++)
			{
				selection[j] = selection[j + 1];
			}
		}
		selection[i] = *(int*)At(view, ViewHitOffset);
	}

	internal static void OnLinePicked(CMild_WinView* view, int line)
	{
		*(int*)At(view, ViewSelectionOffset) = line;
		RedrawView(view);
	}

	internal static void OnLinePickedAlternate(CMild_WinView* view, int line)
	{
		*(int*)At(view, ViewSelectionOffset + 4) = line;
		RedrawView(view);
	}

	/// <summary>
	/// Counts the page printed; the figures are drawn on the printer's DC by the view's drawing.
	/// </summary>
	internal static void ViewPrintPage(CMild_WinView* view)
	{
		*(int*)At(view, ViewPageOffset) += 1;
	}

	/// <summary>
	/// Deletes the pen that the line drawers keep, made in the colour of the last segment.
	/// </summary>
	internal static void ViewReleaseResources(CMild_WinView* view)
	{
		CGdiObject* pen = (CGdiObject*)At(view, ViewPenOffset);
		if (GdiObjectGetSafeHandle(pen) != null)
		{
			DeleteObject(GdiObjectGetSafeHandle(pen));
			*(int*)At(pen, 4) = 0;
		}
	}

	internal static void MainFrameUpdateLayout(CMainFrame* frame)
	{
		FrameWndRecalcLayout((CFrameWnd*)frame);
	}

	/// <summary>
	/// Starts a figure: line type 0 is drawn solid by ViewDrawSolidLine, any other by ViewDrawDashedLine with its dash
	/// pattern, which starts afresh.
	/// </summary>
	internal static void ViewBeginFigure(CMild_WinView* view, int page, int ltno)
	{
		*(int*)At(view, ViewPenStyleOffset) = ltno > 0 ? 1 : 0;
		*(double*)At(view, ViewDashOffset) = 0d;
	}

	/// <summary>
	/// Draws a segment in device coordinates with a solid pen of the layer's colour.
	/// </summary>
	internal static void ViewDrawSolidLine(CMild_WinView* view, double xa, double ya, double xb, double yb, int page, int lyno, int ltno, CDC* pDC)
	{
		CPen* pen = (CPen*)At(view, ViewPenOffset);
		uint color = ViewGetColor(view, lyno);
		if (GdiObjectGetSafeHandle((CGdiObject*)pen) == null || *(uint*)At(view, ViewPenColorOffset) != color)
		{
			ViewReleaseResources(view);
			PenCreate(pen, 0, 1, color);
			*(uint*)At(view, ViewPenColorOffset) = color;
		}
		CGdiObject* old = DCSelectGdiObject(*(int*)At(pDC, 4), GdiObjectGetSafeHandle((CGdiObject*)pen));
		tagPOINT* points = stackalloc tagPOINT[2];
		points[0].x = (int)ViewToDeviceX(view, xa);
		points[0].y = (int)ViewToDeviceY(view, ya);
		points[1].x = (int)ViewToDeviceX(view, xb);
		points[1].y = (int)ViewToDeviceY(view, yb);
		DCPolygon(pDC, points, 2);
		DCSelectGdiObject(*(int*)At(pDC, 4), GdiObjectGetSafeHandle(old));
	}

	/// <summary>
	/// Draws a segment as the dashes of line type ltno (the dash and gap lengths are the first two
	/// doubles of its record), carrying the pattern on from the figure's last segment. A line type
	/// with no pattern is drawn solid.
	/// </summary>
	internal static void ViewDrawDashedLine(CMild_WinView* view, double xa, double ya, double xb, double yb, int page, int lyno, int ltno, CDC* pDC)
	{
		CMild_WinDoc* doc = ViewGetDocument(view);
		CLtype* type = Ltype != 0 && ltno >= 0 && ltno < *(int*)At(doc, DocDrawCountOffset) ? (CLtype*)*(int*)(Ltype + ltno * 4) : null;
		double dash = type == null ? 0d : *(double*)type;
		double gap = type == null ? 0d : *(double*)At(type, 8);
		if (dash <= 0d || gap <= 0d)
		{
			ViewDrawSolidLine(view, xa, ya, xb, yb, page, lyno, ltno, pDC);
			return;
		}
		double length = sqrt((xb - xa) * (xb - xa) + (yb - ya) * (yb - ya));
		double phase = *(double*)At(view, ViewDashOffset);
		// Dash k starts k whole dashes and gaps after the pattern's start before this segment.
		double first = -(phase % (dash + gap));
		for (int k = 0; first + k * (dash + gap) < length; k++)
		{
			double at = first + k * (dash + gap);
			double start = at < 0d ? 0d : at;
			double end = at + dash > length ? length : at + dash;
			if (start < end)
			{
				ViewDrawSolidLine(view, xa + (xb - xa) * start / length, ya + (yb - ya) * start / length, xa + (xb - xa) * end / length, ya + (yb - ya) * end / length, page, lyno, ltno, pDC);
			}
		}
		*(double*)At(view, ViewDashOffset) = phase + length;
	}

	/// <summary>
	/// Draws line no of the document's average area as one open figure in colour lyno.
	/// </summary>
	internal static void ViewDrawAveAreaLine(CMild_WinView* view, CDC* pDC, int cntx, int cnty, int no, int sw, int lyno)
	{
		CAveArea* area = (CAveArea*)At(ViewGetDocument(view), DocAveAreaOffset);
		__POSITION* pos = CAveArea_GetHeadPosition(area);
		CPolyLine* line = null;
		for (int i = 0; i <= no && pos != null; i++)
		{
			line = CAveArea_GetNextLine(area, &pos);
		}
		if (line == null || no >= CAveArea_GetCount(area))
		{
			return;
		}
		__POSITION* point = CPolyLine_GetHeadPosition(line);
		int psw = 0;
		while (point != null)
		{
			CPointD* p = PointListGetNext((PointList*)At(line, 4), &point);
			ViewPlotPoint(view, *(double*)At(p, 8), *(double*)At(p, 16), point == null && psw != 0 ? 2 : psw, 0, sw, lyno, 0, pDC);
			psw = 1;
		}
	}

	/// <summary>
	/// The deleting destructors of the drawing records run the record's destructor, then free the
	/// record when bit 0 (the value 1) of flags is set.
	/// </summary>
	static void* DeleteRecord(void* record, uint flags)
	{
		if ((flags & 1u) != 0)
		{
			ild(record);
		}
		return record;
	}

	internal static void* CLtype_DeletingDestruct(CLtype* a, uint flags)
	{
		CLtype_Destruct(a);
		return DeleteRecord(a, flags);
	}

	internal static void* CLayer_DeletingDestruct(CLayer* a, uint flags)
	{
		CLayer_Destruct(a);
		return DeleteRecord(a, flags);
	}

	internal static void* CDline_DeletingDestruct(CDline* a, uint flags)
	{
		CDline_Destruct(a);
		return DeleteRecord(a, flags);
	}

	internal static void* CPlline_DeletingDestruct(CPlline* a, uint flags)
	{
		CPlline_Destruct(a);
		return DeleteRecord(a, flags);
	}

	internal static void* CAploff_DeletingDestruct(CAploff* a, uint flags)
	{
		CAploff_Destruct(a);
		return DeleteRecord(a, flags);
	}

	internal static void* CDelips_DeletingDestruct(CDelips* a, uint flags)
	{
		CDelips_Destruct(a);
		return DeleteRecord(a, flags);
	}

	internal static void* CGcir_DeletingDestruct(CGcir* a, uint flags)
	{
		CGcir_Destruct(a);
		return DeleteRecord(a, flags);
	}

	internal static void* CArohd_DeletingDestruct(CArohd* a, uint flags)
	{
		CArohd_Destruct(a);
		return DeleteRecord(a, flags);
	}

	internal static void* CVkanji_DeletingDestruct(CVkanji* a, uint flags)
	{
		CVkanji_Destruct(a);
		return DeleteRecord(a, flags);
	}

	internal static void* CJun_DeletingDestruct(CJun* a, uint flags)
	{
		CJun_Destruct(a);
		return DeleteRecord(a, flags);
	}

	/// <summary>
	/// Selects the whole text of the dialog's edit id, so that typing replaces it.
	/// </summary>
	static void SelectEditText(CWnd* dialog, int id)
	{
		CEdit_SetSel((CEdit*)WndFromHandle(GetDlgItem(*(int*)At(dialog, WndHandleOffset), id)), 0, -1, 0);
	}

	internal static void CSen_Edit_SelectAllEdit1005(CSen_Edit* dialog) => SelectEditText((CWnd*)dialog, 1005);
	internal static void CSuishin_SelectAllEdit1032(CSuishin* dialog) => SelectEditText((CWnd*)dialog, 1032);
	internal static void CSuishin2_SelectAllEdit1032(CSuishin2* dialog) => SelectEditText((CWnd*)dialog, 1032);

	/// <summary>
	/// The four limits select the entries of the four combo boxes bound at 184, 312, 440 and 568
	/// (CB_SETCURSEL).
	/// </summary>
	internal static void CSys_Color_SelectCombo1093(CSys_Color* dialog, short limit) => SendMessage(*(int*)At(dialog, 184 + WndHandleOffset), 334u, (uint)limit, 0);
	internal static void CSys_Color_SelectCombo1092(CSys_Color* dialog, short limit) => SendMessage(*(int*)At(dialog, 312 + WndHandleOffset), 334u, (uint)limit, 0);
	internal static void CSys_Color_SelectCombo1089(CSys_Color* dialog, short limit) => SendMessage(*(int*)At(dialog, 440 + WndHandleOffset), 334u, (uint)limit, 0);
	internal static void CSys_Color_SelectCombo1095(CSys_Color* dialog, short limit) => SendMessage(*(int*)At(dialog, 568 + WndHandleOffset), 334u, (uint)limit, 0);

	/// <summary>
	/// Reads the controls into the fields, so that the enabling that follows sees the choice made.
	/// </summary>
	internal static void CSys_Keisan_ReadControls(CSys_Keisan* dialog)
	{
		WndUpdateData((CWnd*)dialog, 1);
	}

	/// <summary>
	/// A check box field enables its dependent control only when it is 1, as the groups of
	/// CSys_Zumen_UpdateControls do.
	/// </summary>
	static void EnableByCheck(CSys_Zumen* dialog, int checkOffset, int id)
	{
		iml(WndFromHandle(GetDlgItem(*(int*)At(dialog, WndHandleOffset), id)), *(int*)At(dialog, checkOffset) == 1 ? 1 : 0);
	}

	internal static void CSys_Zumen_UpdateEdit1058(CSys_Zumen* dialog) => EnableByCheck(dialog, 2340, 1058);
	internal static void CSys_Zumen_UpdateEdit1059(CSys_Zumen* dialog) => EnableByCheck(dialog, 2344, 1059);
	internal static void CSys_Zumen_UpdateEdit1060(CSys_Zumen* dialog) => EnableByCheck(dialog, 2392, 1060);
	internal static void CSys_Zumen_UpdateEdit1066(CSys_Zumen* dialog) => EnableByCheck(dialog, 2380, 1066);
	internal static void CSys_Zumen_UpdateEdit1072(CSys_Zumen* dialog) => EnableByCheck(dialog, 2396, 1072);
	internal static void CSys_Zumen_UpdateEdit1073(CSys_Zumen* dialog) => EnableByCheck(dialog, 2404, 1073);
	internal static void CSys_Zumen_UpdateEdit1074(CSys_Zumen* dialog) => EnableByCheck(dialog, 2308, 1074);
	internal static void CSys_Zumen_UpdateEdit1012(CSys_Zumen* dialog) => EnableByCheck(dialog, 2312, 1012);
	internal static void CSys_Zumen_UpdateEdit1013(CSys_Zumen* dialog) => EnableByCheck(dialog, 2320, 1013);
	internal static void CSys_Zumen_UpdateEdit1014(CSys_Zumen* dialog) => EnableByCheck(dialog, 2324, 1014);
}
