/*
 * Runs an audio-only game front end from one Unity component, which reads the keyboard each frame.
 * In game mode the keys move the player on a grid that wraps at its edges and play step, speech
 * and neighbour-ambience sounds. In menu mode the same keys move through a menu that is spoken by
 * TTS. Menus come from JSON files under Entities/Menu, each with a companion Lua script that runs
 * in one shared MoonSharp interpreter whose globals Awake binds to C# methods. GameManager.I.state
 * decides which mode the keys act in, and Awake must run before LoadMenu because it creates
 * uiScript.
 */
using System.Collections.Generic;
using MoonSharp.Interpreter;
using UnityEngine;
using Newtonsoft.Json;
using System;
using System.IO;
using DarkTonic.MasterAudio;


public class UI : MonoBehaviour
{

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and after
    /// it is destroyed.
    /// </summary>
    public static UI I;
    /// <summary>
    /// One interpreter serves every menu, so globals defined by an earlier menu script stay in
    /// place until a later script overwrites them.
    /// </summary>
    public Script uiScript;
    public string luaCode;
    public int menuIndex;
    public MenuObject currentMenu;
    MenuObject previousMenu;
    /// <summary>
    /// Rebuilt on each Return press in menu mode from the keys held at that moment, always in the
    /// order Left, Right, Up, LowerLeft, LowerRight, Shift, Alt, Control.
    /// </summary>
    public List<Modifiers> activeModifiers = new List<Modifiers>();

    void Awake()
    {
        I = this;
        uiScript = new Script();
        // Each binding is wrapped as Func<int> so Lua can call it by name; Update looks a menu
        // item's function string up in these globals.
        uiScript.Globals["StartGame"] = (Func<int>)(StartGame);
        uiScript.Globals["ExitGame"] = (Func<int>)(ExitGame);
        uiScript.Globals["ResumeGame"] = (Func<int>)(ResumeGame);
        uiScript.Globals["ChangeVoiceEngine"] = (Func<int>)(ChangeVoiceEngine);
        uiScript.Globals["ReturnToMainMenu"] = (Func<int>)(ReturnToMainMenu);
        uiScript.Globals["ChangeVoice"] = (Func<int>)(ChangeVoice);
        uiScript.Globals["ChooseTarget"] = (Func<int>)(ChooseTarget);
    }
    void OnDestroy()
    {
        I = null;
    } 

    public void SpeakCurrentMenuItem()
    {
        TTS.I.Speak(currentMenu.MenuName + " " + currentMenu.MenuItems[menuIndex].name, false);
    }

    /// <summary>
    /// Reads two files under the working directory, for example LoadMenu("System") reads
    /// Entities/Menu/System.txt and Entities/Menu/SystemScript.txt; ReadAllText throws if either is
    /// missing.
    /// </summary>
    public void LoadMenu(string menuName)
    {
        string menuPath = System.IO.Path.GetFullPath(".") + "/Entities/Menu/" + menuName + ".txt";
        string menuScriptPath = System.IO.Path.GetFullPath(".") + "/Entities/Menu/" + menuName + "Script.txt";

        string menuJsonText = System.IO.File.ReadAllText(menuPath);
        // previousMenu is only replaced when a menu was already loaded, so the first load leaves
        // it null.
        if(currentMenu != null)
        {
            previousMenu = currentMenu;
        }
        currentMenu = JsonConvert.DeserializeObject<MenuObject>(menuJsonText);
        //check current menu to see if it has conditionals
        switch (currentMenu.specialType)
        {
            case SpecialMenuTypes.Battle:
                // Battle menus take the acting actor's name plus a period as their title,
                // replacing any name from the JSON, so Encounter.I.activeActor must be set first.
                currentMenu.MenuName = Encounter.I.activeActor.name + ".";
                break;
        }
        if (currentMenu.MenuItems != null) { 
            foreach (MenuItems mi in currentMenu.MenuItems)
            {
                switch (mi.specialCondition)
                {
                    // Items with either condition are always made inactive here, so
                    // ChangeMenuIndex skips over them.
                    case SpecialMenuCondition.HasTechniques:
                        mi.active = MenuActiveType.Inactive;
                        break;
                    case SpecialMenuCondition.HasMagic:
                        mi.active = MenuActiveType.Inactive;
                        break;
                }
            }
            // Announces the title with the first item, before the menu's script has run.
            TTS.I.Speak(currentMenu.MenuName + " " + currentMenu.MenuItems[0].name, false);
        }
        var luaScript = System.IO.File.ReadAllText(menuScriptPath);
        // Runs the menu script in the shared interpreter, where it can define the Lua functions
        // that menu items name.
        uiScript.DoString(luaScript);
        // Every load, including a return through Escape, starts the selection at the first item.
        menuIndex = 0;
        
    }

    //The following are LUA functions.
    public int StartGame()
    {
        Debug.Log("Game started");
        // In this state the arrow keys move the player instead of moving through the menu.
        GameManager.I.state = GameStates.InGame;
        return 0;
    }

    public int ExitGame()
    {
        Debug.Log("Game exited");
        // Unity ignores Application.Quit inside the editor, so this only exits a built player.
        Application.Quit();
        return 0;
    }

    public int ChangeVoiceEngine()
    {
        // Speaks whatever text TTS.I.ChangeVoiceEngine returns after switching.
        TTS.I.Speak(TTS.I.ChangeVoiceEngine(), true);
        return 0;
    }

    public int ChangeVoice()
    {
        TTS.I.Speak(TTS.I.ChangeVoice(), true);
        return 0;
    }
    public int ReturnToMainMenu()
    {

        // The state is set to menu mode so the arrow keys move through the Main menu this call
        // loads.
        GameManager.I.state = GameStates.AtMenu;
        LoadMenu("Main");
        return 0;
    }

    public int ResumeGame()
    {
        // Only the state changes; currentMenu stays loaded, and Escape during play loads the
        // System menu afresh.
        CloseMenu();
        return 0;
    }

    public  void ChoseEnemy()
    {
        // The item's object is the Actor stored by ChooseTarget, so this action is only valid for
        // items built there.
        Actor attackTarget = (Actor)currentMenu.MenuItems[menuIndex].itemObject;
        int location = 0;
        if(I.activeModifiers.Count > 0)
        {
            // Only the first modifier counts: holding 4 and Shift together gives Left, because
            // Update adds Left before Shift.
            location = Encounter.GetLocationFromModifier(I.activeModifiers[0]);
        }
        // Hands the target and location (0 when no modifier was held) to the encounter script's
        // AttackTarget function.
        GameManager.I.encounterScript.Call(GameManager.I.encounterScript.Globals["AttackTarget"], attackTarget, location);
    }

    public void ChoseFriend()
    {
        
    }

    public int ChooseTarget()
    {
        // Loads the EnemyTarget file, then throws away its items and builds one item per enemy
        // that the encounter script's GetMyEnemyList returns for the active actor.
        LoadMenu("EnemyTarget");
        List<Actor> enemyTargetable = GameManager.I.encounterScript.Call(GameManager.I.encounterScript.Globals["GetMyEnemyList"], Encounter.I.activeActor).ToObject<List<Actor>>();
        currentMenu.MenuItems = new List<MenuItems>();
        foreach(Actor a in enemyTargetable)
        {
            MenuItems mi = new MenuItems();
            mi.name = a.name;
            mi.itemObject = a;
            // Update only invokes itemAction when the menu has NoScript set, so the EnemyTarget
            // JSON needs that flag for Return to reach ChoseEnemy.
            mi.itemAction = ChoseEnemy;
            currentMenu.MenuItems.Add(mi);
        }
        // LoadMenu already spoke the file's first item, so this speaks the first enemy after the
        // list is replaced.
        SpeakCurrentMenuItem();
        return 0;
    }

    public int ChooseFriendlyTarget()
    {
        return 0;
    }


    //core game stuff//
    public void DoStep()
    {
        // The tile type is found by the dungeonRaw value at the player's cell; tiles without their
        // own walk sound play the generic Step sound.
        if (GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x, Player.I.location.y]].walkOnSound != null)
        {
            MasterAudio.PlaySound3DAndForget(GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x, Player.I.location.y]].walkOnSound, Player.I.transform);
        }
        else
        {
            MasterAudio.PlaySound3DAndForget("Step", Player.I.transform);
        }

        if (GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x, Player.I.location.y]].walkOnSpeech != null)
        {
            TTS.I.Speak(GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x, Player.I.location.y]].walkOnSpeech, true);
        }

        UpdateLocationAmbience();

        // Every room whose coordinates equal the player's cell is spoken, so several rooms on one
        // cell all speak.
        for(int i=0; i < GameManager.I.rooms.Count; i++)
        {
            if(GameManager.I.rooms[i].x == Player.I.location.x && GameManager.I.rooms[i].y == Player.I.location.y)
            {
                TTS.I.Speak(GameManager.I.rooms[i].speakText, true);
            }
        }
    }

    /// <summary>
    /// Stops all four directional sources, then plays each in-grid neighbour's ambient sound on the
    /// source for that side. Unlike movement, ambience does not wrap, so a cell on the edge hears
    /// nothing from the far side.
    /// </summary>
    public void UpdateLocationAmbience()
    {   
        //stop all playing ambience in this area
        MasterAudio.StopAllSoundsOfTransform(Player.I.rightSoundSource);
        MasterAudio.StopAllSoundsOfTransform(Player.I.leftSoundSource);
        MasterAudio.StopAllSoundsOfTransform(Player.I.upSoundSource);
        MasterAudio.StopAllSoundsOfTransform(Player.I.downSoundSource);

        //if the current tile is an edge, only calculate the possible ambience
        if(Player.I.location.x-1 < 0 || Player.I.location.x+1 > GameManager.I.dungeonRaw.GetLength(0)-1)
        {
            // At a horizontal edge only the neighbour inside the grid is heard, and no index past
            // the grid is read.
            if(Player.I.location.x - 1 < 0 && GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x + 1, Player.I.location.y]].ambientLocationSound != null)
            {
               
                MasterAudio.PlaySound3DAtTransform(GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x + 1, Player.I.location.y]].ambientLocationSound, Player.I.rightSoundSource);
            }
            if (Player.I.location.x + 1 > GameManager.I.dungeonRaw.GetLength(0) - 1 && GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x - 1, Player.I.location.y]].ambientLocationSound != null)
            {
                
                MasterAudio.PlaySound3DAtTransform(GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x - 1, Player.I.location.y]].ambientLocationSound, Player.I.leftSoundSource);
            }

        }
        else
        {
            // Interior cells hear both horizontal neighbours.
            if (GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x - 1, Player.I.location.y]].ambientLocationSound != null)
            {
                MasterAudio.PlaySound3DAtTransform(GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x - 1, Player.I.location.y]].ambientLocationSound, Player.I.leftSoundSource);
            }

            if (GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x + 1, Player.I.location.y]].ambientLocationSound != null)
            {
                MasterAudio.PlaySound3DAtTransform(GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x + 1, Player.I.location.y]].ambientLocationSound, Player.I.rightSoundSource);
            }
        }
         
        
        //we check vertically on each side that is inside the grid.
        if(Player.I.location.y + 1 < GameManager.I.dungeonRaw.GetLength(1) && GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x, Player.I.location.y + 1]].ambientLocationSound != null)
        {
            // Vertical sounds use the tile's sound name with an Up or Down suffix, so those sound
            // groups must exist under the suffixed names; y + 1 is up, matching the Up key.
            MasterAudio.PlaySound3DAtTransform(GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x, Player.I.location.y+1]].ambientLocationSound + "Up", Player.I.upSoundSource);
        }

        if (Player.I.location.y - 1 >= 0 && GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x, Player.I.location.y-1]].ambientLocationSound != null)
        {
            MasterAudio.PlaySound3DAtTransform(GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x, Player.I.location.y - 1]].ambientLocationSound + "Down", Player.I.downSoundSource);
        }
    }

    /// <summary>
    /// Only announces and changes state; currentMenu and menuIndex are kept.
    /// </summary>
    public void CloseMenu()
    {
        TTS.I.Speak("Menu Closed.", true);
        GameManager.I.state = GameStates.InGame;
        
    }

    /// <summary>
    /// Wraps by one step, e.g. with 4 items an index of -1 becomes 3 and an index of 4 becomes 0.
    /// </summary>
    public void FixMenuIndexBounds()
    {
        if (menuIndex < 0)
        {
            menuIndex = currentMenu.MenuItems.Count - 1;
        }

        if (menuIndex > currentMenu.MenuItems.Count - 1)
        {
            menuIndex = 0;
        }
    }

    public void ChangeMenuIndex(int amount)
    {
        // With items [Active, Inactive, Active] at index 0 and amount 1, the index lands on 1,
        // recurses past it, and stops at 2.
        menuIndex += amount;
        FixMenuIndexBounds();

        if(currentMenu.MenuItems[menuIndex].active != MenuActiveType.Active)
        {
            ChangeMenuIndex(amount);
        }
    }

    public void Update()
    {
        // Works in either state: Period on a tile whose type is named Exit generates a new
        // dungeon.
        if (Input.GetKeyDown(KeyCode.Period) && GameManager.I.dungeonTileTypes[GameManager.I.dungeonRaw[Player.I.location.x, Player.I.location.y]].name == "Exit")
        {
            Main.I.GenerateDungeon();
        }

        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            if (GameManager.I.state == GameStates.InGame)
            {
                if (GameManager.I.IsValidMove(MovementDirections.Up))
                {
                    // A move is only made if IsValidMove allows it; going up past the top row
                    // wraps y to 0, and the other directions wrap the same way.
                    if (Player.I.location.y + 1 > GameManager.I.dungeonRaw.GetLength(1) - 1)
                    {
                        Player.I.location.y = 0;
                    }
                    else
                    {
                        Player.I.location.y++;
                    }
                    DoStep();
                }
            }
            else
            {
                // In menu mode Up and Left select the previous item, and Down and Right the next,
                // speaking only the item name.
                ChangeMenuIndex(-1);
                TTS.I.Speak(currentMenu.MenuItems[menuIndex].name, true);
            }
        }
        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            if (GameManager.I.state == GameStates.InGame)
            {
                if (GameManager.I.IsValidMove(MovementDirections.Down))
                {
                    if (Player.I.location.y - 1 < 0)
                    {
                        Player.I.location.y = GameManager.I.dungeonRaw.GetLength(1) - 1;
                    }
                    else
                    {
                        Player.I.location.y--;
                    }
                    DoStep();
                }
            }
            else
            {
                ChangeMenuIndex(1);
                TTS.I.Speak(currentMenu.MenuItems[menuIndex].name, true);
            }
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
        {
            if (GameManager.I.state == GameStates.InGame)
            {
                if (GameManager.I.IsValidMove(MovementDirections.Left))
                {
                    if (Player.I.location.x - 1 < 0)
                    {
                        Player.I.location.x = GameManager.I.dungeonRaw.GetLength(0) - 1;
                    }
                    else
                    {
                        Player.I.location.x--;
                    }
                    DoStep();
                }
            }
            else
            {
                ChangeMenuIndex(-1);
                TTS.I.Speak(currentMenu.MenuItems[menuIndex].name, true);
            }
        }
        //FUNCTION KEYS//
        if (Input.GetKeyDown(KeyCode.Equals))
        {
            // The speech-rate keys work in both modes.
            TTS.I.IncreaseRate();
        }
        if (Input.GetKeyDown(KeyCode.Minus))
        {
            TTS.I.DecreaseRate();
        }
        //FUNCTION KEYS//
        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
        {
            if (GameManager.I.state == GameStates.InGame)
            {
                if (GameManager.I.IsValidMove(MovementDirections.Right))
                {
                    if (Player.I.location.x + 1 > GameManager.I.dungeonRaw.GetLength(0) - 1)
                    {
                        Player.I.location.x = 0;
                    }
                    else
                    {
                        Player.I.location.x++;
                    }
                    DoStep();
                }
            }
            else
            {
                ChangeMenuIndex(1);
                TTS.I.Speak(currentMenu.MenuItems[menuIndex].name, true);
            }
        }
        if (Input.GetKeyDown(KeyCode.Return) && GameManager.I.state == GameStates.AtMenu)
        {
            activeModifiers.Clear();
            // Modifiers come from keys held with GetKey while Return is pressed, using either the
            // keypad or the top-row digits.
            if (Input.GetKey(KeyCode.Keypad4) || Input.GetKey(KeyCode.Alpha4))
            {
                activeModifiers.Add(Modifiers.Left);
            }
            if (Input.GetKey(KeyCode.Keypad6) || Input.GetKey(KeyCode.Alpha6))
            {
                activeModifiers.Add(Modifiers.Right);
            }
            if (Input.GetKey(KeyCode.Keypad8) || Input.GetKey(KeyCode.Alpha8))
            {
                activeModifiers.Add(Modifiers.Up);
            }
            if (Input.GetKey(KeyCode.Keypad1) || Input.GetKey(KeyCode.Alpha1))
            {
                activeModifiers.Add(Modifiers.LowerLeft);
            }
            if (Input.GetKey(KeyCode.Keypad3) || Input.GetKey(KeyCode.Alpha3))
            {
                activeModifiers.Add(Modifiers.LowerRight);
            }
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                activeModifiers.Add(Modifiers.Shift);
            }
            if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
            {
                activeModifiers.Add(Modifiers.Alt);
            }
            if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
            {
                activeModifiers.Add(Modifiers.Control);
            }
            // The item's menu switch is read now, before its action can load another menu.
            string changeToMenu = currentMenu.MenuItems[menuIndex].changeToMenu;
            // NoScript menus run the item's C# delegate; other menus call the Lua global named by
            // the item's function, if there is one.
            if (currentMenu.NoScript)
            {
                Debug.Log("Calling action");
                currentMenu.MenuItems[menuIndex].itemAction();
            }
            else if (currentMenu.MenuItems[menuIndex].function != null)
            {
                    string func = currentMenu.MenuItems[menuIndex].function;
                    uiScript.Call(uiScript.Globals[func]);
            }
            if (changeToMenu != null)
            {
                // The menu switch runs after the action, so it replaces any menu that the action
                // loaded.
                LoadMenu(changeToMenu);
            }
        }
        //closing the menu
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameManager.I.state == GameStates.AtMenu)
            {
                // In a menu, Escape does nothing when PreviousMenu is null, closes the menu when
                // it is Gameplay, and otherwise loads that menu.
                if (currentMenu.PreviousMenu != null)
                {
                    if (currentMenu.PreviousMenu == "Gameplay")
                    {
                        CloseMenu();
                    }
                    else
                    {
                        LoadMenu(currentMenu.PreviousMenu);
                    }
                }
            }
            else
            {
                // During play Escape opens the System menu.
                GameManager.I.state = GameStates.AtMenu;
                LoadMenu("System");
            }
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Space generates a new dungeon in either mode.
            Main.I.GenerateDungeon();
        }
    }
}
