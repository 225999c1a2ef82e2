/*
 * Runs the first-play tutorial as a numbered state machine that Update steps once per frame. Each
 * state shows its dialog or pointer. It then waits for a tap, a flag on the game controller or a
 * falling monster's height, and calls set_tutorial to move on. Start resets the save to a fixed
 * beginning so every step sees the same setup. Drawing steps spawn scripted monsters under
 * Enemy_Parent and compare InputGestures' result with the answer of child 0. Black bars at the top
 * and bottom slide in and out through setCinematic, removeCinematic and the openCinematic flag
 * that Update reads.
 */
using UnityEngine;
using constant; 
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {
    
    /// <summary>
    /// Backdrop shown behind most full-screen dialogs and hidden again when each dialog is
    /// dismissed.
    /// </summary>
    public Transform panel;

    // tutorial pt 1 collect_points, equip some powerup
    public Transform dialog_welcome;
    public Transform dialog_PU;
    public Transform dialog_objectives;
    public Transform dialog_objectives2;
    /// <summary>
    /// pick_PU, Play, Click_objective and Click_OK are pointers for wait steps. Those steps advance
    /// on game state, not on a tap.
    /// </summary>
    public Transform pick_PU;
    public Transform dialog_Play;
    public Transform Play;
    public Transform Click_objective;
    public Transform Click_OK;
    
    // tutorial pt 2 draw to kill
    public Transform dialog1;
    public Transform dialog2;
    public Transform dialog_draw;
    public Transform dialog_draw2;
    public Transform dialog3;
    public Transform dialog_pu;
    public Transform use_pu;
    public Transform dialog_destroy;

    //tutorial pt 3 QTE
    public Transform dialog_qte;
    public Transform QTE_pick;
    public Transform dialog_qte_result;

    //tutorial pt 4 Purchase Item
    public Transform dialog_shop;
    public Transform dialog_done;


    /// <summary>
    /// Current step, read by the switch in Update every frame and written only through set_tutorial
    /// here. Steps follow each other in order with these exceptions: 23 jumps to 25, and 24 loops
    /// back to 10. Nothing in this class moves on from 30 or 32.
    /// </summary>
    public int Tutorial_State;
    /// <summary>
    /// Index into CONSTANT.MONSTER_SPAWN_POS picked for the latest spawn; it is read only in the
    /// line right after it is set.
    /// </summary>
    public int Spawn_target;
   
    /// <summary>
    /// Monster templates cloned by the spawning steps: enemyPrefabs for plain monsters, enemyX and
    /// enemyArmor for the two special ones.
    /// </summary>
    public Transform enemyPrefabs;
    public Transform enemyX;
    public Transform enemyArmor;
    /// <summary>
    /// Spawned monsters are parented here, and the steps only ever read child 0, so they rely on
    /// one monster being present at a time.
    /// </summary>
    public Transform Enemy_Parent;
    /// <summary>
    /// Carries the InputGestures component whose hasInput/User_Input pair the kill steps read and
    /// then reset to false and -1.
    /// </summary>
    public Transform InputHandler;
    public Transform QTE_layer;
    public Transform QTE_timer;
    public Transform QTE_Trans_Count;
    public Transform QTE_soal;
    public Transform dialog_double;
    public Transform dialog_x;
    public Transform dialog_armor;

    /// <summary>
    /// Cinematic bars, moved in world y by Update; x is forced to 0 on every move.
    /// </summary>
    public Transform top_bar;
    public Transform bot_bar;
    /// <summary>
    /// True while the bars should slide in; false makes Update slide them out and deactivate them.
    /// </summary>
    private bool openCinematic;

    // Use this for initialization
    void Start () {
        Tutorial_State = 0;
        // Clears all three slots to -1, gives three of power-up 0 and sets level 0, then saves.
        // Because slot 0 starts at -1, step 2 can only pass after the player fills that slot.
        SaveData.getInst().CurrentSave.PU_Slot = new int[]{-1, -1, -1};
        SaveData.getInst().CurrentSave.PU_Have[0] = 3;
        SaveData.getInst().CurrentSave.Level = 0;
        // Reports level 0 to the analytics SDK to match the reset save.
        TapjoyUnity.Tapjoy.SetUserLevel(0);
        SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
    }
    
    // Update is called once per frame
    void Update () {
        // Bar motion runs only while at least one bar is active, and it runs before the state
        // switch in every state.
        if (top_bar.gameObject.activeSelf || bot_bar.gameObject.activeSelf) {
            if (openCinematic) {
                // Slides in at 150 units per second until y is 950 or lower. From the 1100 start
                // set by setCinematic that is 150 units, about one second. The bottom bar mirrors
                // this around -950.
                if (top_bar.position.y > 950) {
                    top_bar.position = new Vector2(0, top_bar.position.y - 150*Time.deltaTime);
                }
              
                if (bot_bar.position.y < -950) {
                    bot_bar.position = new Vector2(0, bot_bar.position.y + 150*Time.deltaTime);
                }
            }
            else {
                // Slides out at 200 units per second. Once a bar passes ±1100 it is deactivated,
                // which ends this block until setCinematic turns the bars on again. From ±950 the
                // slide-out takes about 0.75 seconds.
                if (top_bar.position.y < 1100) {
                    top_bar.position = new Vector2(0, top_bar.position.y + 200*Time.deltaTime);
                }
                else {
                    top_bar.gameObject.SetActive(false);
                }
              
                if (bot_bar.position.y > -1100) {
                    bot_bar.position = new Vector2(0, bot_bar.position.y - 200*Time.deltaTime);
                }
                else {
                    bot_bar.gameObject.SetActive(false);
                }
            }
           
        }


        // Each case re-activates its UI every frame, which has no effect on objects already
        // active, so a dialog stays up until its own case hides it. A new state set by
        // set_tutorial is only acted on in the next frame.
        switch(Tutorial_State){
            case 0:// intro
            panel.gameObject.SetActive(true);
            dialog_welcome.gameObject.SetActive(true);
            // Tap-to-continue reads only the first touch and advances when it lifts (Ended), so
            // one tap moves exactly one step. Steps 33 and 36 react to Began instead.
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Ended){
                    panel.gameObject.SetActive(false);
                    dialog_welcome.gameObject.SetActive(false);
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    TapjoyUnity.Tapjoy.TrackEvent("GAME","tutorial_start", 1); // added to track how many people open game

                    set_tutorial(1);
                }
            }
            break;
            case 1:// tell about Powerup
            panel.gameObject.SetActive(true);
            dialog_PU.gameObject.SetActive(true);
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Ended){
                    panel.gameObject.SetActive(false);
                    dialog_PU.gameObject.SetActive(false);
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    set_tutorial(2);

                    
                }
            }

            break;
            case 2:// show click PU slot
            pick_PU.gameObject.SetActive(true);
            // Waits until the first power-up slot holds the value 0. Start set it to -1, so the
            // step cannot pass before the player acts.
            if (SaveData.getInst().CurrentSave.PU_Slot[0] == 0) {
                pick_PU.gameObject.SetActive(false);
                set_tutorial(3);
            }
            break;
            case 3:// tell about 3 objectives
            dialog_objectives.gameObject.SetActive(true);
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Ended){
                    dialog_objectives.gameObject.SetActive(false);
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    set_tutorial(4);    
                }
            }
            break;
            case 4:// show click obj
            Click_objective.gameObject.SetActive(true);
            // Finds the GAME controller by its GameControl tag each frame and advances once the
            // mission panel is open. Step 6 waits for the same panel to close.
            if (GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>().mission.gameObject.activeSelf) {
                Click_objective.gameObject.SetActive(false);
                set_tutorial(5);
            }
            break;
            case 5:// tell about the 3 skills
            dialog_objectives2.gameObject.SetActive(true);
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Ended){
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    dialog_objectives2.gameObject.SetActive(false);
                    set_tutorial(6);    
                }
            }
            break;
            case 6:// show click OK
            Click_OK.gameObject.SetActive(true);
            if (!GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>().mission.gameObject.activeSelf) {
                Click_OK.gameObject.SetActive(false);
                set_tutorial(7);
            }
            break;
            case 7:// tell about play game
            panel.gameObject.SetActive(true);
            dialog_Play.gameObject.SetActive(true);
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Ended){
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    panel.gameObject.SetActive(false);
                    dialog_Play.gameObject.SetActive(false);
                    set_tutorial(8);
                    
                }
            }

            break;
            case 8:// show click PLAY
            Play.gameObject.SetActive(true);
            // Advances only when the game is unpaused and the power-up picker is closed at the
            // same time.
            if (!GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>()._paused && !GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>().PU_Picker.gameObject.activeSelf) {
                Play.gameObject.SetActive(false);
                set_tutorial(9);
            }
            break;
            case 9:// introduction, draw to kill
            panel.gameObject.SetActive(true);
            dialog1.gameObject.SetActive(true);
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Ended){
                    // Bars start sliding in as the first monster falls.
                    setCinematic();
                    panel.gameObject.SetActive(false);
                    dialog1.gameObject.SetActive(false);
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    // Spawn pattern shared by the monster steps: clone a template, activate it,
                    // place it at a random spawn x, parent it, then give it fixed values and a
                    // fall speed.
                    Transform monster = Instantiate(enemyPrefabs);
                    monster.gameObject.SetActive(true);
                    // Random.Range with ints excludes the upper bound, so the index always falls
                    // inside MONSTER_SPAWN_POS.
                    Spawn_target = Random.Range(0, CONSTANT.MONSTER_SPAWN_POS.Length); 
                    monster.transform.localPosition = new Vector3(CONSTANT.MONSTER_SPAWN_POS[Spawn_target], 0, 0);
                    // worldPositionStays is false, so the local position set just above is kept
                    // and becomes relative to Enemy_Parent.
                    monster.SetParent(Enemy_Parent, false);
                    // Fixed values passed to set_Var. The kill steps compare the gesture with the
                    // monster's get_answer, not with these numbers directly.
                    int[] problem = {3, 4, 7};
                    monster.GetComponent<MOMON>().set_Var(problem);
                    monster.GetComponent<MOMON>().setSpeed(150);

                    set_tutorial(10);
                }
            }
            break;
            case 10:// wait until bom appear
            // Needs the monster spawned by step 9 or 24 to be child 0. When its world y drops to
            // 500 or below, setSpeed(0) freezes it so the next dialog explains a still target.
            MOMON firstBomb = Enemy_Parent.GetChild(0).GetComponent<MOMON>();
            float curPos = Enemy_Parent.GetChild(0).transform.position.y;
            
            if (curPos <= 500) {
                firstBomb.setSpeed(0);
                set_tutorial(11);
            }
            break;
            case 11:// tell about hitbox
            panel.gameObject.SetActive(true);
            dialog2.gameObject.SetActive(true);
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Ended){
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    dialog2.gameObject.SetActive(false);
                    set_tutorial(12);
                    
                }
            }
            break;
            case 12:// explain draw
            dialog_draw.gameObject.SetActive(true);
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Ended){
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    dialog2.gameObject.SetActive(false);
                    set_tutorial(13);
                    // Bars slide out so the player can draw unobstructed.
                    removeCinematic();
                }
            }
            break;
            case 13:// do the draw to kill
            panel.gameObject.SetActive(false);
            dialog_draw.gameObject.SetActive(false);
            // Kill loop, repeated in steps 16, 19 and 22: while a monster exists, each gesture is
            // checked against its answer.
            if (Enemy_Parent.childCount > 0) {
                if (InputHandler.GetComponent<InputGestures>().hasInput == true) {
                    MOMON monster = Enemy_Parent.GetChild(0).GetComponent<MOMON>();
                    // Input is consumed whether or not it matched, so a wrong gesture is simply
                    // dropped and the player draws again. set_State(1) is sent only on a match.
                    if (InputHandler.GetComponent<InputGestures>().User_Input == monster.get_answer()){
                        monster.set_State(1); // kena bom
                    }else{
                        // ga ada yang keinput
                        
                    }
                    InputHandler.GetComponent<InputGestures>().User_Input = -1;
                    InputHandler.GetComponent<InputGestures>().hasInput = false;
                }
            }
            else if (Enemy_Parent.childCount < 1){
                Transform monster = Instantiate(enemyPrefabs);
                monster.gameObject.SetActive(true);
                Spawn_target = Random.Range(0, CONSTANT.MONSTER_SPAWN_POS.Length); 
                monster.transform.localPosition = new Vector3(CONSTANT.MONSTER_SPAWN_POS[Spawn_target], 0, 0);
                monster.SetParent(Enemy_Parent, false);
                int[] problem = { 8, 4, 2 };
                monster.GetComponent<MOMON>().set_Var(problem);
                monster.GetComponent<MOMON>().setSpeed(150);
                setCinematic();

                set_tutorial(14);
            }
            break;
            case 14:// wait till bom near
            // Same freeze as step 10, applied to the second monster at y 500.
            MOMON secondBomb = Enemy_Parent.GetChild(0).GetComponent<MOMON>();
            float curPos2 = Enemy_Parent.GetChild(0).transform.position.y;
            if (curPos2 <= 500) {
                secondBomb.setSpeed(0);
                set_tutorial(15);
            }
            break;
            case 15:
            panel.gameObject.SetActive(true);
            // Dialog about the stopped second monster; dismissing it slides the bars out and
            // resumes the kill loop.
            dialog_double.gameObject.SetActive(true);
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Ended){
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    panel.gameObject.SetActive(false);
                    dialog_double.gameObject.SetActive(false);
                    removeCinematic();
                    set_tutorial(16);
                }
            }
            break;
            case 16:// red bom appear, explain double hitbox
            if (Enemy_Parent.childCount > 0) {
            if (InputHandler.GetComponent<InputGestures>().hasInput == true) {
                    MOMON monster = Enemy_Parent.GetChild(0).GetComponent<MOMON>();
                    if (InputHandler.GetComponent<InputGestures>().User_Input == monster.get_answer()){
                        monster.set_State(1); // kena bom
                    }else{
                        // ga ada yang keinput
                        
                    }
                    InputHandler.GetComponent<InputGestures>().User_Input = -1;
                    InputHandler.GetComponent<InputGestures>().hasInput = false;
                }
            }else if (Enemy_Parent.childCount < 1){
                // Uses the enemyX template with set_type(2) and falls at 300, twice the speed of
                // the earlier monsters.
                Transform monster = Instantiate(enemyX);
                monster.gameObject.SetActive(true);
                Spawn_target = Random.Range(0, CONSTANT.MONSTER_SPAWN_POS.Length); 
                monster.transform.localPosition = new Vector3(CONSTANT.MONSTER_SPAWN_POS[Spawn_target], 0, 0);
                monster.SetParent(Enemy_Parent, false);
                monster.GetComponent<MOMON>().set_type(2);
                int[] problem = { 3, 2, 5 };
                monster.GetComponent<MOMON>().set_Var(problem);
                monster.GetComponent<MOMON>().setSpeed(300);
                // setCinematic snaps both bars back to ±1100 even if they were still sliding out.
                setCinematic();

                set_tutorial(17);
            }
            break;
            case 17:
            MOMON xBomb = Enemy_Parent.GetChild(0).GetComponent<MOMON>();
            float curPos3 = Enemy_Parent.GetChild(0).transform.position.y;
            // Freezes the special monster at y 500 before its explanation in step 18.
            if (curPos3 <= 500) {
                xBomb.setSpeed(0);
                set_tutorial(18);
            }
            break;

            case 18:
            panel.gameObject.SetActive(true);
            dialog_x.gameObject.SetActive(true);
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Ended){
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    panel.gameObject.SetActive(false);
                    dialog_x.gameObject.SetActive(false);
                    removeCinematic();
                    set_tutorial(19);
                }
            }
            break;
            case 19:// halder bar appear, explain halder bar
            if (Enemy_Parent.childCount > 0) {
            if (InputHandler.GetComponent<InputGestures>().hasInput == true) {
                    MOMON monster = Enemy_Parent.GetChild(0).GetComponent<MOMON>();
                    if (InputHandler.GetComponent<InputGestures>().User_Input == monster.get_answer()){
                        monster.set_State(1); // kena bom
                    }else{
                        // ga ada yang keinput
                        
                    }
                    InputHandler.GetComponent<InputGestures>().User_Input = -1;
                    InputHandler.GetComponent<InputGestures>().hasInput = false;
                }
            }else if (Enemy_Parent.childCount < 1){
                // Uses the enemyArmor template with set_type(1) and the normal speed of 150.
                Transform monster = Instantiate(enemyArmor);
                monster.gameObject.SetActive(true);
                Spawn_target = Random.Range(0, CONSTANT.MONSTER_SPAWN_POS.Length); 
                monster.transform.localPosition = new Vector3(CONSTANT.MONSTER_SPAWN_POS[Spawn_target], 0, 0);
                monster.SetParent(Enemy_Parent, false);
                int[] problem = { 7, 2, 9 };
                monster.GetComponent<MOMON>().set_Var(problem);
                monster.GetComponent<MOMON>().set_type(1);
                monster.GetComponent<MOMON>().setSpeed(150);
                setCinematic();

                set_tutorial(20);
            }
            break;
            case 20:
            MOMON armorBomb = Enemy_Parent.GetChild(0).GetComponent<MOMON>();
            // Freezes the armored monster at y 500 for step 21.
            float curPos4 = Enemy_Parent.GetChild(0).transform.position.y;
            if (curPos4 <= 500) {
                armorBomb.setSpeed(0);
                set_tutorial(21);
            }
            break;

            case 21:
            panel.gameObject.SetActive(true);
            dialog_armor.gameObject.SetActive(true);
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Ended){
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    panel.gameObject.SetActive(false);
                    dialog_armor.gameObject.SetActive(false);
                    set_tutorial(22);   
                    removeCinematic(); 
                    
                }
            }
            break;
            case 22:// destroy the halder armor
            if (Enemy_Parent.childCount > 0) {
            if (InputHandler.GetComponent<InputGestures>().hasInput == true) {
                    MOMON monster = Enemy_Parent.GetChild(0).GetComponent<MOMON>();
                    if (InputHandler.GetComponent<InputGestures>().User_Input == monster.get_answer()){
                        monster.set_State(1); // kena bom
                    }else{
                        // ga ada yang keinput
                        
                    }
                    InputHandler.GetComponent<InputGestures>().User_Input = -1;
                    InputHandler.GetComponent<InputGestures>().hasInput = false;
                }
            }else if (Enemy_Parent.childCount < 1){
                // No monster is spawned here; step 23 spawns the next one after its dialog is
                // tapped away.
                setCinematic();
                set_tutorial(23);
            }
            break;
            case 23:
            panel.gameObject.SetActive(true);
            dialog_draw2.gameObject.SetActive(true);
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Ended){
                    panel.gameObject.SetActive(false);
                    dialog_draw2.gameObject.SetActive(false);
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    Transform monster = Instantiate(enemyPrefabs);
                    monster.gameObject.SetActive(true);
                    Spawn_target = Random.Range(0, CONSTANT.MONSTER_SPAWN_POS.Length); 
                    monster.transform.localPosition = new Vector3(CONSTANT.MONSTER_SPAWN_POS[Spawn_target], 0, 0);
                    monster.SetParent(Enemy_Parent, false);
                    int[] problem = {7, 4, 1};
                    monster.GetComponent<MOMON>().set_Var(problem);
                    // At speed 600 with a stop height of -100 in step 25, this monster falls much
                    // further than the earlier ones, which stopped at 500.
                    monster.GetComponent<MOMON>().setSpeed(600);
                    // Skips state 24 and goes directly to the low-stop wait in 25.
                    set_tutorial(25);
                }
            }
            break;
            case 24:// do the draw to kill, tell what happening when lazy draw
            if (Enemy_Parent.childCount > 0) {
                // While in state 24, the current monster gets set_Pause(true) and Destroytimer on
                // every frame, not just once.
                MOMON monster = Enemy_Parent.GetChild(0).GetComponent<MOMON>();
                monster.set_Pause(true);
                monster.Destroytimer();
            }
            panel.gameObject.SetActive(true);
            dialog_draw2.gameObject.SetActive(false);
            dialog3.gameObject.SetActive(true);
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Ended){
                    dialog3.gameObject.SetActive(false);
                    panel.gameObject.SetActive(false);
                    Transform monster = Instantiate(enemyPrefabs);
                    monster.gameObject.SetActive(true);
                    Spawn_target = Random.Range(0, CONSTANT.MONSTER_SPAWN_POS.Length); 
                    monster.transform.localPosition = new Vector3(CONSTANT.MONSTER_SPAWN_POS[Spawn_target], 0, 0);
                    monster.SetParent(Enemy_Parent, false);
                    int[] problem = {3, 4, 7};
                    monster.GetComponent<MOMON>().set_Var(problem);
                    monster.GetComponent<MOMON>().setSpeed(150);

                    // Loops back to the first wait step with the same values and speed as step 9.
                    set_tutorial(10);
                }
            }
            break;
            case 25:// wait till bom falls low
            MOMON lazy = Enemy_Parent.GetChild(0).GetComponent<MOMON>();
            
            float curPos5 = Enemy_Parent.GetChild(0).transform.position.y;
            // Stop height is -100 instead of 500, so the monster is frozen low on the screen
            // before the power-up dialog.
            if (curPos5 <= -100) {
                lazy.setSpeed(0);
                set_tutorial(26);
            }
            break;
            case 26:// tell about PU
            panel.gameObject.SetActive(true);
            dialog_pu.gameObject.SetActive(true);
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Ended){
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    panel.gameObject.SetActive(false);
                    dialog_pu.gameObject.SetActive(false);
                    set_tutorial(27);
                    removeCinematic();
                }
            }

            break;
            case 27:// show click power up
            use_pu.gameObject.SetActive(true);
            // Advances when the GAME controller's isSlowMotion flag turns true.
            if (GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>().isSlowMotion) {
                use_pu.gameObject.SetActive(false);
                set_tutorial(28);
            }

            break;
            case 28:// explain what power up does
            panel.gameObject.SetActive(true);
            dialog_destroy.gameObject.SetActive(true);
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Ended){
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    panel.gameObject.SetActive(false);
                    dialog_destroy.gameObject.SetActive(false);
                    set_tutorial(29);
                }
            }
            break;
            case 29:// Do the draw with Time Stop PU activated
            if (Enemy_Parent.childCount > 0) {
                MOMON monster = Enemy_Parent.GetChild(0).GetComponent<MOMON>();
                // This loop checks User_Input without looking at hasInput and clears input every
                // frame. A match still only sends set_State(1).
                if (InputHandler.GetComponent<InputGestures>().User_Input == monster.get_answer()){
                    monster.set_State(1); // kena bom
                }
                InputHandler.GetComponent<InputGestures>().User_Input = -1;
                InputHandler.GetComponent<InputGestures>().hasInput = false;
            }else if (Enemy_Parent.childCount < 1){
                // Once the last monster is gone, starts the QTE through the game controller and
                // moves into state 30.
                GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>().Active_QTE();
                set_tutorial(30);
            }

            break;
            case 30:// find minigame
            // This state does nothing. Since set_tutorial is public, the move to 31 has to come
            // from a caller outside this class.
            break;


            case 31:// explain minigame
            panel.gameObject.SetActive(true);
            dialog_qte.gameObject.SetActive(true);
            // Repeated every frame while in 31. It resets the QTE timer image to full, shows the
            // QTE layer and hides children 1 to 4 of QTE_Trans_Count, leaving child 0 as it was.
            // It also writes a fixed question text.
            QTE_timer.GetComponent<Image>().fillAmount = 1;
            QTE_layer.gameObject.SetActive(true);
            for (int i = 1; i < 5; i++) {
                QTE_Trans_Count.GetChild(i).gameObject.SetActive(false);
            }
            QTE_soal.GetComponent<Text>().text = "2 + 4 = 7";
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Ended){
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    panel.gameObject.SetActive(false);
                    dialog_qte.gameObject.SetActive(false);
                    set_tutorial(32);
                }
            }
            break;
            case 32:// explain game mechanics
            QTE_pick.gameObject.SetActive(true);
            // Only shows the pick pointer. As with 30, leaving 32 needs an outside set_tutorial
            // call.
            break;
            case 33:// tell about the reward
            // Hides the QTE pointer and layer left on by steps 31 and 32 before showing the result
            // dialog.
            QTE_pick.gameObject.SetActive(false);
            QTE_layer.gameObject.SetActive(false);
            panel.gameObject.SetActive(true);
            dialog_qte_result.gameObject.SetActive(true);
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Began){
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    panel.gameObject.SetActive(false);
                    dialog_qte_result.gameObject.SetActive(false);
                    set_tutorial(34);
                }
            }
            break;
            case 34:// complete chapter1
            // The state is set to 35 before checkMission is called, so the mission check runs in a
            // single frame only.
            set_tutorial(35);
            GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>().mission.checkMission(0, 0, 0, 0, 0, 0, 0);
            break;

            case 35:// show OK
            // Reuses the OK pointer from step 6 and waits until the mission panel is inactive.
            Click_OK.gameObject.SetActive(true);
            if (!GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>().mission.gameObject.activeSelf) {
                Click_OK.gameObject.SetActive(false);
                set_tutorial(36);
            }
            break;

            case 36:// tell that tutorial end
            panel.gameObject.SetActive(true);
            dialog_done.gameObject.SetActive(true);
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Began){
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
                    panel.gameObject.SetActive(false);
                    dialog_done.gameObject.SetActive(false);
                    // Deactivating this object stops Update, so no more states run. The save then
                    // records the tutorial as finished before the game returns to the main menu.
                    this.gameObject.SetActive(false);
                    GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>().isTutorial = false;
                    SaveData.getInst().CurrentSave.Tutorial_on = false;
                    SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
                    TapjoyUnity.Tapjoy.TrackEvent("GAME","tutorial_finish", 1);
                    GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>().doBackToMM(); 
                }
            }
            break;
         
        }
    }

    /// <summary>
    /// Turns both bars on and snaps them fully out to ±1100. It then sets openCinematic so Update
    /// always slides them in from the same start, even if they were mid-slide.
    /// </summary>
    private void setCinematic() {
        top_bar.gameObject.SetActive(true);
        bot_bar.gameObject.SetActive(true);
        top_bar.position = new Vector2(0, 1100);
        bot_bar.position = new Vector2(0, -1100);
        openCinematic = true;
    }

    /// <summary>
    /// Only clears the flag. Update does the slide-out and deactivates each bar once it passes
    /// ±1100.
    /// </summary>
    private void removeCinematic() {
        openCinematic = false;
    }

    /// <summary>
    /// Public setter, used by every step here; it is also the only way the waiting states 30 and 32
    /// can advance.
    /// </summary>
    public void set_tutorial(int state) {
        Tutorial_State = state;
    }

    public int getState() {
        return Tutorial_State;
    }
}
