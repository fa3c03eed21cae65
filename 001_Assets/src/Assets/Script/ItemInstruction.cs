/*
 * A modal window that lists six boost items in a swipe-scrollable panel. Update runs a mode
 * machine between the base class's ModePreProcess and ModePostProcess. Mode 0 builds and opens the
 * window, mode 1 waits for the close button (id 2510, registered in Open), and mode 999 plays the
 * close animation and tears everything down once that animation completes. The scroll is active
 * only from the end of the open animation until Close starts.
 */
using UnityEngine;

public class ItemInstruction : UserInterface {
	private int itemInstructionUnitCount;
	private TextureMapPartsGroup black;
	private TextureMapPartsGroup headLine;
	private TextureMapPartsGroup windowMain;
	private TextureMapPartsGroup buttonClose;
	private ItemInstructionUnit[] itemInstructionUnit;
	private Vector2 unitPos;
	private Vector2 unitStep;
	private Vector2 swipePos;
	private Vector2 swipeHit;
	private Vector2 swipeArea;
	
	void Awake()
	{
		Initialize(true);
	}
	
	// Initialization
	void Start()
	{
	}
	
	// Advance game processing
	void Update()
	{
		// When ModePreProcess returns true, this frame's mode work is skipped.
		if (ModePreProcess()){
			return;
		}
		
		switch (Mode){
			case 0:
				// Open in
				if (ModeTimer == 0.0f){
					// Must come before SetEnabled, which touches the parts groups and the unit
					// array created here.
					InitializeWindow();
					
					// Enabled ON
					SetEnabled(true);
					
					Open();
				}
				
				// Task set complete judgment
				if (windowMain.CheckTaskCompleted()){
					// The scroll is switched on and the window reparented only after the open
					// animation finishes. Close undoes both before starting its own animation.
					Scroll.Active = true;
					
					// Change of foster parent
					windowMain.ChangeFosterParent();
					
					Mode++;
				}
				break;
			case 1:
				if (ModeTimer == 0.0f){
					ResetPushed();
				}
				
				// Selection processing
				if (CheckPushed(2510)){
					Mode = 999;
				}
				break;
			case 999:
				if (ModeTimer == 0.0f){					
					Close();
				}
				
				// Closure judgment of all interfaces
				if (windowMain.CheckTaskCompleted()){
					FinishAll();
				}
				break;
		}
		
		ModePostProcess();
	}
	
	private void InitializeWindow()
	{
		InitializeMap("Q4");
		
		// Black background
		black = MakePartsGroup("bg_black", "bg_black");
		
		// Headline
		headLine = MakePartsGroup("title_base", "title_base");
		AddPartsGroup(headLine, "title_iteminfo");
		
		// Main window
		windowMain = MakePartsGroup("window03", "window03");
		AddPartsGroup(windowMain, "maskon_Q4");
		AddPartsGroup(windowMain, "window03_img");
		
		// Close button
		buttonClose = MakePartsGroup("btn_close", "btn_close");
		
		// Item instruction unit
		itemInstructionUnitCount = 6;
		itemInstructionUnit = new ItemInstructionUnit[itemInstructionUnitCount];
		unitPos = GetPosition("Q4_base");
		// The row step is measured between the map's first two Q4_base entries, and each unit is
		// placed at that spacing.
		unitStep = GetPosition("Q4_base", 1) - unitPos;
		// Swipe area
		swipePos = GetPosition("maskon_Q4");
		swipeHit = GetHit("maskon_Q4");
		// The swipe area is the mask width by the height of six rows plus 0.2. The minus sign
		// turns the step's y into a positive height when the rows run downward.
		swipeArea = new Vector2(swipeHit.x * 2.0f, -unitStep.y * itemInstructionUnitCount + 0.2f);
		// ItemInstructionUnit.Initialize reads these statics, so they must be set before the units
		// are added below.
		ItemInstructionUnit.OffsetIcon = GetPosition("item_stan") - unitPos;
		ItemInstructionUnit.OffsetName = ItemInstructionUnit.OffsetIcon + new Vector2(0.68f, 0.45f);
		ItemInstructionUnit.OffsetInstruction = ItemInstructionUnit.OffsetIcon + new Vector2(0.68f, 0.08f);
		Scroll = MakeSwipeScroll(this, 2, false, swipePos, swipeHit, swipeArea, new Vector2(0.0f, 0.6f), true);
		for (int i = 0; i < itemInstructionUnitCount; i++){
			Vector2 position = unitPos + unitStep * i;
			int sortingOrderParts = UserInterfaceSortingOrderParts;
			int materialType = 3;
			itemInstructionUnit[i] = AddItemInstructionUnit(windowMain, Scroll, i, i + 1, position, sortingOrderParts, materialType);
		}
		
		// Runs only after every part and unit has been created.
		CleanUp();
	}
	
	public void SetButtonCompleted(int number)
	{
	}
	
	private void SetEnabled(bool enabled)
	{
		black.Enabled = enabled;
		headLine.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		for (int i = 0; i < itemInstructionUnitCount; i++){
			itemInstructionUnit[i].Enabled = enabled;
		}
	}
	
	private void Open()
	{
		AddTaskSetOpenFade(black);
		AddTaskSetOpenUpperWindow(headLine);
		AddTaskSetOpenCenterWindow(windowMain);
		// Registers the close button under 2510, the id that mode 1 polls with CheckPushed.
		AddTaskSetOpenRightCancelButton(buttonClose, 2510, 1, 1, 0);
	}
	
	private void Close()
	{
		Scroll.Active = false;
		
		// Foster parent restoration
		windowMain.RestoreFosterParent();
		
		AddTaskSetCloseFade(black);
		AddTaskSetCloseUpperWindow(headLine);
		AddTaskSetCloseCenterWindow(windowMain);
		AddTaskSetCloseRightCancelButton(buttonClose);
	}
	
	public void FinishAll()
	{
		for (int i = 0; i < itemInstructionUnitCount; i++){
			// Units that the scroll has hidden are reactivated before Finish releases their parts.
			itemInstructionUnit[i].SetActive(true);
			itemInstructionUnit[i].Finish();
		}
		Finish();
	}
}
