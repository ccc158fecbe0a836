/*
 * Loads the game's user-facing text for one language and exposes it as static fields that any code
 * can read without holding an instance. The single method, populate, loads a JSON text resource
 * named after the language code, parses it once and copies each key's value into its matching
 * field. List fields are cleared and refilled in place, and string fields are overwritten, so
 * calling populate again with another code replaces the whole set. Before the first call, every
 * string field except PLACEHOLDER is null and every list except OPTIONS_QUALITY_2 is empty. Code
 * that reads these fields therefore depends on populate having run first.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Every member is static, so the text is shared by all scenes and all instances. Deriving from
/// MonoBehaviour adds nothing that the members here use.
/// </summary>
public class Strings : MonoBehaviour
{
    /// <summary>
    /// Set by its initializer and never touched by populate, so it keeps the same text whatever
    /// language is loaded.
    /// </summary>
    public static string PLACEHOLDER = "[W]PLACEHOLDER TEXT";

    /// <summary>
    /// Each list instance is created once, when the class initializes. populate empties and refills
    /// that same object rather than assigning a new list, so a reference to the list kept anywhere
    /// else sees the newly loaded language.
    /// </summary>
    public static List<string> QUOTES = new List<string>();
    /// <summary>
    /// Plain string fields like this one stay null until populate assigns them.
    /// </summary>
    public static string STRAPLINE;
    public static string FOOTER_TOP;
    public static string FOOTER_BOTTOM;

    public static string TITLE_LINE_1;
    public static string TITLE_LINE_2;
    public static string TITLE_SCREEN_BUTTON_1;
    public static string TITLE_SCREEN_BUTTON_2;
    public static string TITLE_SCREEN_BUTTON_3;
    public static string TITLE_SCREEN_BUTTON_4;
    public static string TITLE_SCREEN_BUTTON_5;

    public static string PLAYER_CUSTOMIZATION_LINE_1;
    public static string PLAYER_CUSTOMIZATION_LINE_2;
    public static string PLAYER_CUSTOMIZATION_BACK_BUTTON;
    public static string PLAYER_CUSTOMIZATION_BEGIN_BUTTON;
    public static string PLAYER_CUSTOMIZATION_NAME;
    public static string PLAYER_CUSTOMIZATION_HEAD;
    public static string PLAYER_CUSTOMIZATION_HEAD_COLOUR;
    public static string PLAYER_CUSTOMIZATION_SKIN_COLOUR;
    public static string PLAYER_CUSTOMIZATION_JACKET_COLOUR;
    public static string PLAYER_CUSTOMIZATION_TROUSER_COLOUR;
    public static string PLAYER_CUSTOMIZATION_START;
    public static string PLAYER_CUSTOMIZATION_LOCKED;
    public static string PLAYER_CUSTOMIZATION_SKIP_DISABLED;

    /// <summary>
    /// Filled from the JSON key "tips", while LOADING_TEXT_2 comes from "loading_text", so the
    /// field names do not predict the keys.
    /// </summary>
    public static List<string> LOADING_TEXT = new List<string>();
    public static string LOADING_TEXT_2;

    public static string PRISON1_CHAPTER;
    public static string PRISON2_CHAPTER;
    public static string PRISON3_CHAPTER;
    public static string OVERGROWN1_CHAPTER;
    public static string OVERGROWN2_CHAPTER;
    public static string OVERGROWN3_CHAPTER;
    public static string DESOLATION1_CHAPTER;
    public static string DESOLATION2_CHAPTER;
    /// <summary>
    /// Read from the key "hell_chapter", not "hell1_chapter", unlike HELL2_CHAPTER, which reads
    /// "hell2_chapter".
    /// </summary>
    public static string HELL1_CHAPTER;
    public static string MAGGIE1_CHAPTER;

    public static string PRISON4_CHAPTER;
    public static string PRISON5_CHAPTER;
    public static string PRISON6_CHAPTER;
    public static string OVERGROWN4_CHAPTER;
    public static string OVERGROWN5_CHAPTER;
    public static string OVERGROWN6_CHAPTER;
    public static string DESOLATION3_CHAPTER;
    public static string DESOLATION4_CHAPTER;
    public static string HELL2_CHAPTER;
    public static string MAGGIE2_CHAPTER;
    public static string SHOP_CHAPTER;
    public static string BEDROOM_CHAPTER;

    /// <summary>
    /// SKIP_CUTSCENE reads "skip_intro", and SKULL_SKIP and DOOR_SKIP read "skip_cutscene_1" and
    /// "skip_cutscene_2". Check the key in populate before renaming either side.
    /// </summary>
    public static string SKIP_CUTSCENE;
    public static string CLOSE_LETTER;
    public static string SKULL_SKIP;
    public static string DOOR_SKIP;

    public static string PAUSE_LINE_1;
    public static string PAUSE_LINE_2;
    public static string PAUSE_SCREEN_BUTTON_1;
    public static string PAUSE_SCREEN_BUTTON_2;
    public static string PAUSE_SCREEN_BUTTON_3;
    public static string PAUSE_SCREEN_BUTTON_4;

    /// <summary>
    /// These lists keep the element order of their JSON arrays, so index 0 is the first entry in
    /// the file's array.
    /// </summary>
    public static List<string> WIN_NOTES = new List<string>();
    public static List<string> DEATH_NOTES = new List<string>();
    public static List<string> LETTERS = new List<string>();

    public static string TUTORIAL_PRISON1;
    public static string TUTORIAL_PRISON2;
    public static string TUTORIAL_GUIDE;
    public static string TUTORIAL_SHIELD;
    public static string TUTORIAL_SWORD;
    public static string TUTORIAL_PLUS;
    public static string TUTORIAL_MAGGIE_PLUS;
    public static string TUTORIAL_MATRIX;

    public static string TUTORIAL_MOVE;
    public static string TUTORIAL_SPRINT;
    public static string TUTORIAL_JUMP;
    public static string TUTORIAL_ATTACK;
    public static string TUTORIAL_BLOCK;
    public static string TUTORIAL_MAP;
    public static string TUTORIAL_SPECIAL;
    public static string TUTORIAL_INTERACT;
    public static string TUTORIAL_LOOK;

    public static string OBJECTIVE_1;
    public static string FOOD_DROP_1;
    public static string FOOD_DROP_2;
    public static string LOOT_FOUND;
    public static string LOOT_ACQUIRED;
    public static string LOOT_SWORD;
    public static string LOOT_SHIELD;
    public static string LOOT_WAND_KEY;
    public static string LOOT_EMPTY;
    public static string LOOT_KEY;
    public static string ZONE_YOUR;
    public static string ZONE_REMOVED_ENERGY;
    public static string ZONE_DOOR;
    public static string ZONE_LOCKED_DOOR;
    public static string ZONE_ENERGY;
    public static string EXIT_UNLOCKED;

    public static string PRISONER_FOLLOWER;
    public static string PRISONER_SLAIN;
    public static string PRISONER_RELEASED;
    public static string PRISONER_MURDEROUS;
    public static string PRISONER_USELESS;
    public static string PRISONER_JOIN;
    public static string PRISONER_RELEASE;

    public static string INVASION_COUNTDOWN;
    public static string INVASION_ACTIVATE;
    public static string INVASION_BEGUN;

    public static string MAGGIE_INTERACT;
    public static string MAGGIE_SWORD_INTERACT;
    public static List<string> MAGGIE_LOOP = new List<string>();
    public static List<string> MAGGIE_STEAL = new List<string>();
    public static List<string> MAGGIE_HURT = new List<string>();
    public static string MAGGIE_SWORD_STUCK;
    public static List<string> MAGGIE_BETRAYAL = new List<string>();
    public static List<string> MAGGIE_REVENGE = new List<string>();
    public static List<string> MAGGIE_DEAD = new List<string>();
    public static List<string> MAGGIE_TRANSFORM = new List<string>();
    public static List<string> BOSS_DEFEATS = new List<string>();

    public static string SHRINE_PAY;
    public static string SHRINE_ERROR;
    public static string SHRINE_EMPTY;
    public static string SHRINE_PAID;
    public static string SHRINE_PAID2;

    /// <summary>
    /// Filled from three separate arrays, "buffs", "buff_use" and "buff_names". populate does not
    /// check that the arrays have equal lengths, so an index valid in one list may be out of range
    /// in another.
    /// </summary>
    public static List<string> BUFF_TEXT = new List<string>();
    public static List<string> BUFF_USE = new List<string>();
    public static List<string> BUFF_NAMES = new List<string>();
    public static string BEACON_EXAMINE;
    public static string CAULDRON_EXAMINE;
    public static string CAULDRON_DESC;
    public static string CAULDRON_DIP;
    public static string CAULDRON_DIP2;

    /// <summary>
    /// Read from the key "dragon_release"; the two sword fields below read "sword_error" and
    /// "sword_released".
    /// </summary>
    public static string PEDESTAL_RELEASE;
    public static string PEDESTAL_SWORD_ERROR;
    public static string PEDESTAL_SWORD_RELEASED;

    public static string MAP_PROMPT;
    public static string MAP_PROMPT_2;

    public static List<string> CREDITS = new List<string>();
    public static string BLAST_DOOR_DENY;
    public static string BLAST_DOOR_GRANT;

    public static string OPTIONS_LINE_1;
    public static string OPTIONS_LINE_2;
    public static string OPTIONS_CANCEL;
    public static string OPTIONS_APPLY;
    public static string OPTIONS_RESOLUTION;
    public static string OPTIONS_FULLSCREEN;
    public static string OPTIONS_LANGUAGE;
    public static string OPTIONS_RESET;
    public static string OPTIONS_RESET_CONFIRM;
    public static string OPTIONS_QUALITY_LABEL;
    public static List<string> OPTIONS_QUALITY = new List<string>();
    /// <summary>
    /// populate never touches this list, so it keeps its five empty entries after any call.
    /// OPTIONS_QUALITY is the list that gets cleared and refilled from the JSON.
    /// </summary>
    public static List<string> OPTIONS_QUALITY_2 = new List<string>() { "", "", "", "", ""};    
    /// <summary>
    /// Filled from the language file that is currently loaded, so the list of language names is
    /// written in that file's language.
    /// </summary>
    public static List<string> LANGUAGES = new List<string>();
    

    public static string QUIT_CONFIRM;
    public static string QUIT_YES;
    public static string QUIT_NO;

    public static string PAUSE_GAMMA;
    public static string PAUSE_MOUSE;
    public static string PAUSE_CAMERA;
    public static string PAUSE_VOLUME;
    public static string PAUSE_MUSIC;
    public static string PAUSE_SHAKE;
    public static string PAUSE_DISABLE_JOYSTICK_PROMPTS;
    public static string PAUSE_GRAPHICS_HEADING;
    public static string PAUSE_AUDIO_HEADING;
    public static string PAUSE_CONTROLS_HEADING;

    public static string PAUSE_CUSTOM_CONTROLS;
    public static string PAUSE_CONTROLS_MOVEMENT;
    public static string PAUSE_CONTROLS_ACTIONS;
    public static string PAUSE_CONTROLS_MENU;
    public static string PAUSE_CONTROLS_FORWARD;
    public static string PAUSE_CONTROLS_BACKWARD;
    public static string PAUSE_CONTROLS_STRAFE_LEFT;
    public static string PAUSE_CONTROLS_STRAFE_RIGHT;
    public static string PAUSE_CONTROLS_TURN_LEFT;
    public static string PAUSE_CONTROLS_TURN_RIGHT;
    public static string PAUSE_CONTROLS_ATTACK;
    public static string PAUSE_CONTROLS_ALT_ATTACK;
    public static string PAUSE_CONTROLS_DEFEND;
    public static string PAUSE_CONTROLS_JUMP;
    public static string PAUSE_CONTROLS_SPRINT;
    public static string PAUSE_CONTROLS_INTERACT;
    public static string PAUSE_CONTROLS_MAP;
    public static string PAUSE_CONTROLS_SPECIAL;
    public static string PAUSE_CONTROLS_MENU_UP;
    public static string PAUSE_CONTROLS_MENU_DOWN;
    public static string PAUSE_CONTROLS_MENU_LEFT;
    public static string PAUSE_CONTROLS_MENU_RIGHT;
    public static string PAUSE_CONTROLS_MENU_ACCEPT;
    public static string PAUSE_CONTROLS_SKIP_OR_CLOSE;
    public static string PAUSE_CONTROLS_PAUSE;
    public static string PAUSE_CONTROLS_GUIDE;
    public static string PAUSE_CONTROLS_BACK;
    public static string PAUSE_CONTROLS_RESET;
    public static string PAUSE_CONTROLS_CLEAR_JOYSTICK;

    public static string TIME_TAKEN;
    public static string TIME_TAKEN_2;
    public static string TIMER_DISABLED;
    public static string TIMER_DISABLED_2;
    public static string DEATHS_SINGULAR;
    public static string DEATHS_PLURAL;
    public static string WINS_SINGULAR;
    public static string WINS_PLURAL;

	/// <summary>
	/// Defaults to "en". The code is appended to a fixed resource path, so "de" loads the text
	/// asset whose name ends in strings_de. The method returns nothing and shows its result only
	/// through the static fields.
	/// </summary>
	public static void populate(string language = "en")
    {
        // Resources.Load returns null when no asset exists at the path, and then reading .text
        // throws a NullReferenceException. An asset of another type at that path makes the
        // explicit cast throw an InvalidCastException. In either case, populate stops before it
        // changes any field.
        string strings = ((TextAsset)Resources.Load("_TinyKeep/Text/strings_" + language)).text;
        // Parses the whole file once. Each lookup below then indexes this top-level object by key.
        JSONNode data = JSON.Parse(strings);

        // Clearing first keeps a second call from appending. Without it, a file with 5 quotes
        // loaded twice would leave 10 entries, with the old language's entries first.
        QUOTES.Clear();
        foreach (JSONNode quote in data["quotes"].AsArray)
        {
            // Value gives each array element as a string, in array order.
            QUOTES.Add(quote.Value);
        }

        // Each single-string field is overwritten, so after a language switch no text from the
        // previous file remains in these fields.
        STRAPLINE = data["strapline"].Value;
        FOOTER_TOP = data["footer_top"].Value;
        FOOTER_BOTTOM = data["footer_bottom"].Value;
        TITLE_LINE_1 = data["title_1"].Value;
        TITLE_LINE_2 = data["title_2"].Value;
        TITLE_SCREEN_BUTTON_1 = data["title_button_1"].Value;
        TITLE_SCREEN_BUTTON_2 = data["title_button_2"].Value;
        TITLE_SCREEN_BUTTON_3 = data["title_button_3"].Value;
        TITLE_SCREEN_BUTTON_4 = data["title_button_4"].Value;
        TITLE_SCREEN_BUTTON_5 = data["title_button_5"].Value;

        PLAYER_CUSTOMIZATION_LINE_1 = data["player_customization_1"].Value;
        PLAYER_CUSTOMIZATION_LINE_2 = data["player_customization_2"].Value;
        PLAYER_CUSTOMIZATION_BACK_BUTTON = data["player_customization_back"].Value;
        PLAYER_CUSTOMIZATION_BEGIN_BUTTON = data["player_customization_begin"].Value;
        PLAYER_CUSTOMIZATION_NAME = data["player_customization_name"].Value;
        PLAYER_CUSTOMIZATION_HEAD = data["player_customization_head"].Value;
        PLAYER_CUSTOMIZATION_HEAD_COLOUR = data["player_customization_head_colour"].Value;
        PLAYER_CUSTOMIZATION_SKIN_COLOUR = data["player_customization_skin_colour"].Value;
        PLAYER_CUSTOMIZATION_JACKET_COLOUR = data["player_customization_jacket_colour"].Value;
        PLAYER_CUSTOMIZATION_TROUSER_COLOUR = data["player_customization_trouser_colour"].Value;
        // The field is named START, but its key ends in "start_at".
        PLAYER_CUSTOMIZATION_START = data["player_customization_start_at"].Value;
        PLAYER_CUSTOMIZATION_LOCKED = data["player_customization_locked"].Value;
        PLAYER_CUSTOMIZATION_SKIP_DISABLED = data["player_customization_skip_disabled"].Value;

        // Same pattern as QUOTES, applied to the "tips" array.
        LOADING_TEXT.Clear();
        foreach (JSONNode tip in data["tips"].AsArray)
        {
            LOADING_TEXT.Add(tip.Value);
        }

        // A single string, separate from the LOADING_TEXT list above.
        LOADING_TEXT_2 = data["loading_text"].Value;

        PRISON1_CHAPTER = data["prison1_chapter"].Value;
        PRISON2_CHAPTER = data["prison2_chapter"].Value;
        PRISON3_CHAPTER = data["prison3_chapter"].Value;
        OVERGROWN1_CHAPTER = data["overgrown1_chapter"].Value;
        OVERGROWN2_CHAPTER = data["overgrown2_chapter"].Value;
        OVERGROWN3_CHAPTER = data["overgrown3_chapter"].Value;
        DESOLATION1_CHAPTER = data["desolation1_chapter"].Value;
        DESOLATION2_CHAPTER = data["desolation2_chapter"].Value;
        // Note the key "hell_chapter", without a 1.
        HELL1_CHAPTER = data["hell_chapter"].Value;
        MAGGIE1_CHAPTER = data["maggie1_chapter"].Value;

        PRISON4_CHAPTER = data["prison4_chapter"].Value;
        PRISON5_CHAPTER = data["prison5_chapter"].Value;
        PRISON6_CHAPTER = data["prison6_chapter"].Value;
        OVERGROWN4_CHAPTER = data["overgrown4_chapter"].Value;
        OVERGROWN5_CHAPTER = data["overgrown5_chapter"].Value;
        OVERGROWN6_CHAPTER = data["overgrown6_chapter"].Value;
        DESOLATION3_CHAPTER = data["desolation3_chapter"].Value;
        DESOLATION4_CHAPTER = data["desolation4_chapter"].Value;
        HELL2_CHAPTER = data["hell2_chapter"].Value;
        MAGGIE2_CHAPTER = data["maggie2_chapter"].Value;
        SHOP_CHAPTER = data["shop_chapter"].Value;
        BEDROOM_CHAPTER = data["bedroom_chapter"].Value;

        // The key names differ from the field names here: skip_intro feeds SKIP_CUTSCENE, and the
        // cutscene keys feed SKULL_SKIP and DOOR_SKIP.
        SKIP_CUTSCENE = data["skip_intro"].Value;
        CLOSE_LETTER = data["close_letter"].Value;
        SKULL_SKIP = data["skip_cutscene_1"].Value;
        DOOR_SKIP = data["skip_cutscene_2"].Value;

        PAUSE_LINE_1 = data["pause_1"].Value;
        PAUSE_LINE_2 = data["pause_2"].Value;
        PAUSE_SCREEN_BUTTON_1 = data["pause_button_1"].Value;
        PAUSE_SCREEN_BUTTON_2 = data["pause_button_2"].Value;
        PAUSE_SCREEN_BUTTON_3 = data["pause_button_3"].Value;
        PAUSE_SCREEN_BUTTON_4 = data["pause_button_4"].Value;

        // The win, death and letter lists each clear and refill from their own arrays, so their
        // lengths are independent of one another.
        WIN_NOTES.Clear();
        foreach (JSONNode win in data["win_notes"].AsArray)
        {
            WIN_NOTES.Add(win.Value);
        }

        DEATH_NOTES.Clear();
        foreach (JSONNode death in data["death_notes"].AsArray)
        {
            DEATH_NOTES.Add(death.Value);
        }

        LETTERS.Clear();
        foreach (JSONNode letter in data["letters"].AsArray)
        {
            LETTERS.Add(letter.Value);
        }

        // TUTORIAL_PRISON1 and TUTORIAL_PRISON2 read "tutorial_1" and "tutorial_2".
        TUTORIAL_PRISON1 = data["tutorial_1"].Value;
        TUTORIAL_PRISON2 = data["tutorial_2"].Value;
        TUTORIAL_GUIDE = data["tutorial_guide"].Value;
        TUTORIAL_SHIELD = data["tutorial_shield"].Value;
        TUTORIAL_SWORD = data["tutorial_sword"].Value;
        TUTORIAL_PLUS = data["tutorial_plus"].Value;
        TUTORIAL_MAGGIE_PLUS = data["tutorial_maggie_plus"].Value;
        TUTORIAL_MATRIX = data["tutorial_matrix"].Value;

        TUTORIAL_MOVE = data["tutorial_move"].Value;
        TUTORIAL_SPRINT = data["tutorial_sprint"].Value;
        TUTORIAL_JUMP = data["tutorial_jump"].Value;
        TUTORIAL_ATTACK = data["tutorial_attack"].Value;
        TUTORIAL_BLOCK = data["tutorial_block"].Value;
        TUTORIAL_MAP = data["tutorial_map"].Value;
        TUTORIAL_SPECIAL = data["tutorial_special"].Value;
        TUTORIAL_INTERACT = data["tutorial_interact"].Value;
        TUTORIAL_LOOK = data["tutorial_look"].Value;

        OBJECTIVE_1 = data["objective_1"].Value;
        FOOD_DROP_1 = data["food_drop_1"].Value;
        FOOD_DROP_2 = data["food_drop_2"].Value;
        LOOT_FOUND = data["loot_found"].Value;
        LOOT_ACQUIRED = data["loot_acquired"].Value;
        LOOT_SWORD = data["loot_sword"].Value;
        LOOT_SHIELD = data["loot_shield"].Value;
        LOOT_WAND_KEY = data["loot_wand_key"].Value;
        LOOT_EMPTY = data["loot_empty"].Value;
        LOOT_KEY = data["loot_key"].Value;
        ZONE_YOUR = data["zone_your"].Value;
        ZONE_REMOVED_ENERGY = data["zone_removed_energy"].Value;
        ZONE_DOOR = data["zone_door"].Value;
        ZONE_LOCKED_DOOR = data["zone_locked_door"].Value;
        ZONE_ENERGY = data["zone_energy"].Value;
        EXIT_UNLOCKED = data["exit_unlocked"].Value;

        PRISONER_FOLLOWER = data["prisoner_follower"].Value;
        PRISONER_SLAIN = data["prisoner_slain"].Value;
        PRISONER_RELEASED = data["prisoner_released"].Value;
        PRISONER_MURDEROUS = data["prisoner_murderous"].Value;
        PRISONER_USELESS = data["prisoner_useless"].Value;
        PRISONER_JOIN = data["prisoner_join"].Value;
        PRISONER_RELEASE = data["prisoner_release"].Value;

        INVASION_COUNTDOWN = data["invasion_countdown"].Value;
        INVASION_ACTIVATE = data["invasion_activate"].Value;
        INVASION_BEGUN = data["invasion_begun"].Value;

        MAGGIE_INTERACT = data["maggie_interact"].Value;
        MAGGIE_SWORD_INTERACT = data["maggie_sword_interact"].Value;
        MAGGIE_SWORD_STUCK = data["maggie_sword_stuck"].Value;

        // The lists below from here to BOSS_DEFEATS all follow the same clear-then-append pattern,
        // each reading its own array key.
        MAGGIE_LOOP.Clear();
        foreach (JSONNode loop in data["maggie_loop"].AsArray)
        {
            MAGGIE_LOOP.Add(loop.Value);
        }

        MAGGIE_STEAL.Clear();
        foreach (JSONNode steal in data["maggie_steal"].AsArray)
        {
            MAGGIE_STEAL.Add(steal.Value);
        }

        MAGGIE_HURT.Clear();
        foreach (JSONNode hurt in data["maggie_hurt"].AsArray)
        {
            MAGGIE_HURT.Add(hurt.Value);
        }

        MAGGIE_BETRAYAL.Clear();
        foreach (JSONNode betrayal in data["maggie_betrayal"].AsArray)
        {
            MAGGIE_BETRAYAL.Add(betrayal.Value);
        }

        MAGGIE_REVENGE.Clear();
        foreach (JSONNode revenge in data["maggie_revenge"].AsArray)
        {
            MAGGIE_REVENGE.Add(revenge.Value);
        }

        MAGGIE_DEAD.Clear();
        foreach (JSONNode dead in data["maggie_dead"].AsArray)
        {
            MAGGIE_DEAD.Add(dead.Value);
        }

        // The loop variable named transform is a local JSONNode. In this static method, it does
        // not refer to any component's transform.
        MAGGIE_TRANSFORM.Clear();
        foreach (JSONNode transform in data["maggie_transform"].AsArray)
        {
            MAGGIE_TRANSFORM.Add(transform.Value);
        }

        BOSS_DEFEATS.Clear();
        foreach (JSONNode boss in data["boss_defeats"].AsArray)
        {
            BOSS_DEFEATS.Add(boss.Value);
        }

        SHRINE_PAY = data["shrine_pay"].Value;
        SHRINE_ERROR = data["shrine_error"].Value;
        SHRINE_EMPTY = data["shrine_empty"].Value;
        SHRINE_PAID = data["shrine_paid"].Value;
        SHRINE_PAID2 = data["shrine_paid2"].Value;

        // The three buff loops reuse the name buff for their loop variables. Each loop has its own
        // scope, so this causes no conflict.
        BUFF_TEXT.Clear();
        foreach (JSONNode buff in data["buffs"].AsArray)
        {
            BUFF_TEXT.Add(buff.Value);
        }

        BUFF_USE.Clear();
        foreach (JSONNode buff in data["buff_use"].AsArray)
        {
            BUFF_USE.Add(buff.Value);
        }

        BUFF_NAMES.Clear();
        foreach (JSONNode buff in data["buff_names"].AsArray)
        {
            BUFF_NAMES.Add(buff.Value);
        }

        BEACON_EXAMINE = data["beacon_examine"].Value;
        CAULDRON_EXAMINE = data["cauldron_examine"].Value;
        // CAULDRON_DESC reads the longer key "cauldron_description".
        CAULDRON_DESC = data["cauldron_description"].Value;
        CAULDRON_DIP = data["cauldron_dip"].Value;
        CAULDRON_DIP2 = data["cauldron_dip_2"].Value;

        // PEDESTAL_RELEASE takes the "dragon_release" text.
        PEDESTAL_RELEASE = data["dragon_release"].Value;
        PEDESTAL_SWORD_ERROR = data["sword_error"].Value;
        PEDESTAL_SWORD_RELEASED = data["sword_released"].Value;

        MAP_PROMPT = data["map_prompt"].Value;
        MAP_PROMPT_2 = data["map_prompt_2"].Value;

        // The credits keep the array's line order, with one entry per array element.
        CREDITS.Clear();
        foreach (JSONNode credit in data["credits"].AsArray)
        {
            CREDITS.Add(credit.Value);
        }

        BLAST_DOOR_DENY = data["blast_door_deny"].Value;
        BLAST_DOOR_GRANT = data["blast_door_grant"].Value;

        OPTIONS_LINE_1 = data["options_1"].Value;
        OPTIONS_LINE_2 = data["options_2"].Value;
        OPTIONS_CANCEL = data["options_cancel"].Value;
        OPTIONS_APPLY = data["options_apply"].Value;
        OPTIONS_RESOLUTION = data["options_resolution"].Value;
        OPTIONS_FULLSCREEN = data["options_fullscreen"].Value;
        OPTIONS_LANGUAGE = data["options_language"].Value;
        OPTIONS_RESET = data["options_reset"].Value;
        OPTIONS_RESET_CONFIRM = data["options_reset_confirm"].Value;
        OPTIONS_QUALITY_LABEL = data["options_quality_label"].Value;

        OPTIONS_QUALITY.Clear();
        // The loop variable is named buff, but it reads the "options_quality" array. The entries
        // land in OPTIONS_QUALITY, not OPTIONS_QUALITY_2.
        foreach (JSONNode buff in data["options_quality"].AsArray)
        {
            OPTIONS_QUALITY.Add(buff.Value);
        }

        // The variable is named language1 because C# does not allow a local variable in the method
        // body to reuse the parameter name language.
        LANGUAGES.Clear();
        foreach (JSONNode language1 in data["languages"].AsArray)
        {
            LANGUAGES.Add(language1.Value);
        }

        // QUIT_CONFIRM reads the key "quit_confirmation".
        QUIT_CONFIRM = data["quit_confirmation"].Value;
        QUIT_YES = data["quit_yes"].Value;
        QUIT_NO = data["quit_no"].Value;

        PAUSE_GAMMA = data["pause_options_gamma"].Value;
        PAUSE_MOUSE = data["pause_options_mouse"].Value;
        PAUSE_CAMERA = data["pause_options_camera"].Value;
        PAUSE_VOLUME = data["pause_options_volume"].Value;
        PAUSE_MUSIC = data["pause_options_music"].Value;
        PAUSE_SHAKE = data["pause_options_shake"].Value;
        // The field name ends in PROMPTS, but the key ends in "disable_joystick".
        PAUSE_DISABLE_JOYSTICK_PROMPTS = data["pause_options_disable_joystick"].Value;
        PAUSE_GRAPHICS_HEADING = data["pause_options_graphics_heading"].Value;
        PAUSE_AUDIO_HEADING = data["pause_options_audio_heading"].Value;
        PAUSE_CONTROLS_HEADING = data["pause_options_controls_heading"].Value;

        // From here to CLEAR_JOYSTICK, each control label reads a "pause_controls_" key named
        // after the field, except for this first one, which uses the "pause_options_" prefix.
        PAUSE_CUSTOM_CONTROLS = data["pause_options_custom_controls"].Value;
        PAUSE_CONTROLS_MOVEMENT = data["pause_controls_movement"].Value;
        PAUSE_CONTROLS_ACTIONS = data["pause_controls_actions"].Value;
        PAUSE_CONTROLS_MENU = data["pause_controls_menu"].Value;
        PAUSE_CONTROLS_FORWARD = data["pause_controls_forward"].Value;
        PAUSE_CONTROLS_BACKWARD = data["pause_controls_backward"].Value;
        PAUSE_CONTROLS_STRAFE_LEFT = data["pause_controls_strafe_left"].Value;
        PAUSE_CONTROLS_STRAFE_RIGHT = data["pause_controls_strafe_right"].Value;
        PAUSE_CONTROLS_TURN_LEFT = data["pause_controls_turn_left"].Value;
        PAUSE_CONTROLS_TURN_RIGHT = data["pause_controls_turn_right"].Value;
        PAUSE_CONTROLS_ATTACK = data["pause_controls_attack"].Value;
        PAUSE_CONTROLS_ALT_ATTACK = data["pause_controls_alt_attack"].Value;
        PAUSE_CONTROLS_DEFEND = data["pause_controls_defend"].Value;
        PAUSE_CONTROLS_JUMP = data["pause_controls_jump"].Value;
        PAUSE_CONTROLS_SPRINT = data["pause_controls_sprint"].Value;
        PAUSE_CONTROLS_INTERACT = data["pause_controls_interact"].Value;
        PAUSE_CONTROLS_MAP = data["pause_controls_map"].Value;
        PAUSE_CONTROLS_SPECIAL = data["pause_controls_special"].Value;
        PAUSE_CONTROLS_MENU_UP = data["pause_controls_menu_up"].Value;
        PAUSE_CONTROLS_MENU_DOWN = data["pause_controls_menu_down"].Value;
        PAUSE_CONTROLS_MENU_LEFT = data["pause_controls_menu_left"].Value;
        PAUSE_CONTROLS_MENU_RIGHT = data["pause_controls_menu_right"].Value;
        PAUSE_CONTROLS_MENU_ACCEPT = data["pause_controls_menu_accept"].Value;
        PAUSE_CONTROLS_SKIP_OR_CLOSE = data["pause_controls_skip_or_close"].Value;
        PAUSE_CONTROLS_PAUSE = data["pause_controls_pause"].Value;
        PAUSE_CONTROLS_GUIDE = data["pause_controls_guide"].Value;
        PAUSE_CONTROLS_BACK = data["pause_controls_back"].Value;
        PAUSE_CONTROLS_RESET = data["pause_controls_reset"].Value;
        PAUSE_CONTROLS_CLEAR_JOYSTICK = data["pause_controls_clear_joystick"].Value;

        // Singular and plural forms are loaded as separate strings. Nothing here chooses between
        // them by count.
        TIME_TAKEN = data["time_taken"].Value;
        TIME_TAKEN_2 = data["time_taken_2"].Value;
        TIMER_DISABLED = data["timer_disabled"].Value;
        TIMER_DISABLED_2 = data["timer_disabled_2"].Value;
        DEATHS_SINGULAR = data["deaths_singular"].Value;
        DEATHS_PLURAL = data["deaths_plural"].Value;
        WINS_SINGULAR = data["wins_singular"].Value;
        // This is the last assignment. The method ends without any check that every key existed.
        WINS_PLURAL = data["wins_plural"].Value;
    }
}
