// The host's part: builds one scene with every component of src/, sets serialized fields as a
// saved scene would, binds buttons, runs frames and acts as the player. Each line printed starts
// with the job's number in JOBS.md. Data is saved in example-data/, so a second run shows the
// settings of the first coming back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Fungus;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VELMEZO.Globalization;
using YourNamespace;
using Comparison = ButtonController.ButtonData.Condition.ComparisonType;
using Operator = FungusMessageCondition.ComparisonOperator;

// The player's machine: locale, screen, data folder, and the log.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
// The screen size is set before any object is built, so components that read Screen while waking
// or starting see 1920x1080; the play section later switches to 1280x1024 to show a resize.
Screen.width = 1920;
Screen.height = 1080;
string dataPath = Path.GetFullPath("example-data");
Directory.CreateDirectory(dataPath);
// Assigned before anything touches PlayerPrefs, because PlayerPrefs loads playerprefs.json from
// this folder on first use and then keeps what it loaded.
Application.persistentDataPath = dataPath;
var log = new List<string>();
// Hooked up before the scene is built, so messages logged while objects wake and start are kept
// too; LastLog and the Talk check search this list by each message's start.
Application.logMessageReceived += (message, stackTrace, type) => log.Add(message);

// ---- The scene: the camera and canvases first, as ScreenScaler and CanvasScalerManager seek them ----
var mainCamera = Build<Camera>("Main Camera");
var menuCanvas = Build<Canvas>("Menu Canvas", c => c.gameObject.AddComponent<CanvasScaler>());
var galleryCanvas = Build<Canvas>("Gallery Canvas", c => c.gameObject.AddComponent<CanvasScaler>());
var galleryImage = MakeImage("Gallery Image");
galleryImage.gameObject.transform.SetParent(galleryCanvas.gameObject.transform);

// The story: one Flowchart with the variables the scripts use and a block of commands.
var story = new GameObject("Flowchart");
// The Flowchart's object stays inactive while its variables, block and components are added, and
// goes active only once all of them are set.
story.SetActive(false);
var flowchart = story.AddComponent<Flowchart>();
// chach, pony and money start at 10 and the rest at 0; the message conditions and button texts
// below are worked out from these start values.
foreach (var (key, value) in new[] { ("chach", 10), ("pony", 10), ("money", 10), ("obchach", 0), ("obpony", 0),
    ("obmoney", 0), ("prom", 0), ("adm", 0), ("izdat", 0), ("nol", 0), ("number", 0) })
{
    flowchart.Variables.Add(new IntegerVariable { Key = key, Value = value });
}
// "pony" twice: an integer for FlowchartVariableManager, a string for SaveLoad. GetVariable<T>
// filters by type, so an IntegerVariable and a StringVariable can share the key.
foreach (var (key, value) in new[] { ("pony", "a stranger"), ("sentMessagesStatus", ""), ("numberHistory", "") })
{
    // Both start empty, so any text later read back from sentMessagesStatus or numberHistory was
    // written during this run.
    flowchart.Variables.Add(new StringVariable { Key = key, Value = value });
}
flowchart.Variables.AddRange(new Variable[] { new BooleanVariable { Key = "metPony", Value = true }, new FloatVariable { Key = "mood", Value = 0.5f } });
var say = new Say();
// storyText is set by reflection, as for any field that may be private; the FungusTextManager
// check later replaces this exact string in the exported file and reads the field back the same
// way.
Set(say, ("storyText", "Where am I?"));
// The block's three commands, Say, Menu and SetText, are the entries the export check counts by
// their "blockType" occurrences.
var intro = story.AddComponent<Block>();
intro.BlockName = "Intro";
intro.CommandList.Add(say);
intro.CommandList.Add(new Menu { options = { new Menu.Option { text = "Follow Chach" }, new Menu.Option { text = "Stay with Pony" } } });
intro.CommandList.Add(new SetText { text = "Day 1", targetObject = "Title" });

// 9, 10, 11, 12, 18 and 26 sit on the Flowchart's object.
var modifiers = story.AddComponent<FlowchartVariableManager>();
modifiers.flowchart = flowchart; // its modifiers keep their defaults: prom, adm, izdat, nol
var sender = story.AddComponent<FungusMessageSender>();
sender.Flowchart = flowchart;
// Both groups' conditions are false at the start values: chach 10 is not greater than 10, and
// money 10 is below 30, so only the values left by Continue decide what Talk sends.
sender.ГруппыСообщений.Add(new FungusMessageGroup { ID = "chach", Приоритет = 1, Имя = "Chach",
    Условия = { Condition("chach", Operator.GT, 10) }, Сообщения = { "chach_1", "chach_2" } });
sender.ГруппыСообщений.Add(new FungusMessageGroup { ID = "rich", Приоритет = 0, Имя = "Rich",
    Условия = { Condition("money", Operator.GTE, 30) }, Сообщения = { "rich_1" } });
var textManager = story.AddComponent<FungusTextManager>();
textManager.flowchart = flowchart;
textManager.outputPath = Path.Combine(dataPath, "fungus_text.txt"); // not the current folder
var saver = story.AddComponent<FungusVariableSaver>();
// Only money and number are listed, so the start report prints just these two to show whether an
// earlier run's values came back.
Set(saver, ("variableNamesToSave", new[] { "money", "number" }));
var saveLoad = story.AddComponent<SaveLoad>();
saveLoad.flowchart = flowchart;
var dice = story.AddComponent<RandomNumberGenerator>();
// Every field is set by name; a misspelt or renamed field makes Field throw ArgumentException here
// instead of the component keeping its default.
Set(dice, ("flowchart", flowchart), ("minValue", 1), ("maxValue", 3), ("variableName", "number"), ("historyVariableName", "numberHistory"));
story.SetActive(true);

// 1 ButtonController: buttons on chach, money and a missing variable.
var ask = MakeButton("Ask", true);
var pay = MakeButton("Pay", true);
var ghost = MakeButton("Ghost", true);
var controller = Build<ButtonController>("Button Controller", c =>
{
    c.Flowchart = flowchart;
    // The two conditions together cover every value, 15 and up or below 15, so for any chach
    // exactly one holds; at the start value 10 it is LessThan 15.
    c.Buttons.Add(Data(ask, "chach", (Comparison.GreaterOrEqual, 15, "Ask Chach for help"), (Comparison.LessThan, 15, "Chat with Chach")));
    // A single condition, so while money is below 20, as at its start value 10, no condition holds
    // for this button.
    c.Buttons.Add(Data(pay, "money", (Comparison.GreaterOrEqual, 20, "Pay the bribe")));
    c.Buttons.Add(Data(ghost, "ghost", (Comparison.Equal, 1, "")));
});

// 2 ButtonHover and 15 MatchButtonHitboxToImage.
var choiceImage = Build<Image>("Choice", image =>
{
    // The two sprites differ in size, 300x80 and 320x96, so the hitbox check can tell which one
    // the rect was last sized to.
    image.sprite = new Sprite("choice", 300, 80);
    var hover = image.gameObject.AddComponent<ButtonHover>();
    hover.defaultSprite = image.sprite;
    hover.hoverSprite = new Sprite("choice-glow", 320, 96);
    image.gameObject.AddComponent<MatchButtonHitboxToImage>();
});
var hitboxAtAwake = choiceImage.rectTransform.sizeDelta;

// 3 ButtonImageChanger1: an outfit.
var outfitImage = MakeImage("Outfit", new Sprite("outfit-none"));
// Only casual and formal get sprites, outfit-casual and outfit-formal from Pair, so the value
// pajamas matches no pair.
var outfit = Build<ButtonImageChanger1>("Outfit Changer", c => Set(c, ("variableName", "outfit"),
    ("targetButtonImage", outfitImage), ("valueImagePairs", new[] { Pair("casual"), Pair("formal") })));
var wearPajamas = Bind("Wear Pajamas", () => outfit.SetVariableValue("pajamas"));
var wearFormal = Bind("Wear Formal", () => outfit.SetVariableValue("formal"));

// 4 ButtonImageChanger42 on a gadget screen, closed until opened.
var gadgetScreen = new GameObject("Gadget Screen");
// Inactive from the start, and the changer is added while it is, so the changer does not wake
// until the play section opens the screen and steps a frame.
gadgetScreen.SetActive(false);
var gadgets = Enumerable.Range(1, 10).Select(i => MakeImage("Gadget " + i)).ToArray();
foreach (var gadget in gadgets) gadget.gameObject.transform.SetParent(gadgetScreen.transform);
var gadgetChanger = gadgetScreen.AddComponent<ButtonImageChanger42>();
gadgetChanger.buttonImages = gadgets;
gadgetChanger.image0 = new Sprite("off");
gadgetChanger.image1 = new Sprite("on");

// 5 ButtonImageSwitcher: lamps lit while the power is 1.
var lamps = new[] { MakeButton("Lamp 1"), MakeButton("Lamp 2") };
// Each pair's sprites are named from the button, as 'Lamp 1 dark' and 'Lamp 1 lit', while
// MakeButton gave the button 'lamp-1', so the report tells which sprite set each lamp shows.
var switcher = Build<ButtonImageSwitcher>("Lamp Switcher", c => Set(c, ("buttonImagePairs", lamps.Select(lamp =>
    new ButtonImageSwitcher.ButtonImagePair { button = lamp, defaultImage = new Sprite(lamp.name + " dark"), alternateImage = new Sprite(lamp.name + " lit") })
    .ToList())));
var power = Bind("Power", () => switcher.SetMonitoredVariable(1));

// 6 CanvasScalerManager with its defaults.
var scalerManager = Build<CanvasScalerManager>("Canvas Scaler Manager");

// 7 CanvasToggle: the menu button and canvas.
var menuButton = MakeButton("Menu Button");
Build<CanvasToggle>("Menu Toggle", c => Set(c, ("targetCanvas", menuCanvas), ("toggleButton", menuButton),
    ("hiddenCanvasSprite", new Sprite("icon-hide-menu")), ("shownCanvasSprite", new Sprite("icon-show-menu"))));

// 8 ExitButton, and buttons for the story's components.
var exitButton = Bind("Exit", Build<ExitButton>("Exit Button").ExitGame);
// UnityEvent calls listeners in the order they were added, so UpdateVariables changes the
// variables before RefreshButtons reads them; in the other order the buttons would show the values
// from before the click.
var continueButton = Bind("Continue", modifiers.UpdateVariables, controller.RefreshButtons);
var talk = Bind("Talk", sender.ProcessAndSendMessage);
var saveStats = Bind("Save Stats", saver.SaveVariables);
var loadStats = Bind("Load Stats", saver.LoadVariables);
var quickSave = Bind("Quick Save", saveLoad.SaveGame);
var quickLoad = Bind("Quick Load", saveLoad.LoadGame);
var roll = Bind("Roll", dice.GenerateNumber);
var clearHistory = Bind("Clear History", dice.ClearHistory);

// 13 GameSaveLoad binds its buttons itself.
var gameSave = Build<GameSaveLoad>("Game Save Load", c =>
{
    c.flowchart = flowchart;
    c.saveButton = MakeButton("Save Game");
    c.loadButton1 = MakeButton("Load Slot 1");
    c.loadButton2 = MakeButton("Load Slot 2");
});

// 14 ImageChanger: a gallery.
var nextImage = MakeButton("Next Image");
var imageChanger = Build<ImageChanger>("Gallery", c => Set(c, ("images", new[] { new Sprite("cg-1"), new Sprite("cg-2"), new Sprite("cg-3") }),
    ("nextImageButton", nextImage), ("targetCanvas", galleryCanvas), ("imageHolder", galleryImage)));

// 16 Music.
var musicButton = MakeButton("Music Button");
var music = Build<Music>("Music", m =>
{
    m.gameObject.AddComponent<AudioSource>();
    m.onMusic = new Sprite("music-on");
    m.offMusic = new Sprite("music-off");
    m.musicButton = musicButton.image;
    m.nextTrackButton = MakeButton("Next Track");
    m.volumeUpButton = MakeButton("Volume Up");
    m.volumeDownButton = MakeButton("Volume Down");
    m.volumeSlider = Build<Slider>("Volume Slider");
    m.musicTracks = new[] { new AudioClip("Track 1", 20f), new AudioClip("Track 2", 25f), new AudioClip("Track 3", 30f) };
});
var musicSource = music.GetComponent<AudioSource>();
musicButton.onClick.AddListener(music.ToggleSound);

// 17 PanelPopup, PanelPopup2, PanelPopup3.
var statsPanel = new GameObject("Stats Panel");
var mapPanel = new GameObject("Map Panel");
var diaryPanel = new GameObject("Diary Panel");
var popups = new (Component, GameObject)[]
{
    (Build<PanelPopup>("Stats", p => p.popupPanel = statsPanel), statsPanel),
    (Build<PanelPopup2>("Map", p => p.popupPanel2 = mapPanel), mapPanel),
    (Build<PanelPopup3>("Diary", p => p.popupPanel3 = diaryPanel), diaryPanel),
};

// 19 ScreenScaler finds the camera and canvases.
var screenScaler = Build<ScreenScaler>("Screen Scaler");

// 20 SoundOnButtonClick on the Play button.
var uiSounds = Build<SoundOnButtonClick>("UI Sounds", s =>
{
    s.myFX = s.gameObject.AddComponent<AudioSource>();
    s.hoverFx = new AudioClip("hover", 0.2f);
    s.clickFx = new AudioClip("click", 0.3f);
});
var playButton = Bind("Play", uiSounds.ClickSound);
// Unity calls HoverSound from an EventTrigger, which the stand-in lacks; a UnityEvent stands in.
var playPointerEnter = new UnityEvent();
playPointerEnter.AddListener(uiSounds.HoverSound);

// 21 SoundToggle mutes Music and UI Sounds.
var soundButton = MakeButton("Sound Button");
// Both AudioSources must exist when this list is made, which is why Music and UI Sounds are built
// above this toggle.
var soundToggle = Build<SoundToggle>("Sound Toggle", c => Set(c, ("soundImage", soundButton.image), ("soundOnSprite", new Sprite("sound-on")),
    ("soundOffSprite", new Sprite("sound-off")), ("targetAudioSources", new List<AudioSource> { musicSource, uiSounds.myFX })));
soundButton.onClick.AddListener(soundToggle.ToggleSound);

// 23 VariableButton: a door; a click opens it.
var door = Build<VariableButton>("Door", d =>
{
    d.targetImage = d.gameObject.AddComponent<Image>();
    d.targetButton = d.gameObject.AddComponent<Button>();
    foreach (var (state, value) in new[] { ("closed", 0), ("open", 1), ("locked", 2) })
        d.buttonStates.Add(new VariableButton.ButtonState { stateName = state, variableValue = value, buttonImage = new Sprite("door-" + state) });
});
door.targetButton.onClick.AddListener(() => door.SetVariableValue(1));

// 24 VariableManager with ten flag buttons.
var flagButtons = Enumerable.Range(1, 10).Select(i => MakeButton("Flag " + i)).ToArray();
var flags = Build<VariableManager>("Flags", f =>
{
    f.resetButton = MakeButton("Reset Flags");
    f.changingButton = flagButtons[0];
    f.imageWhenZero = new Sprite("flag1-off");
    f.imageWhenOne = new Sprite("flag1-on");
});
// Method groups in order, so index i calls the ChangeVar numbered i + 1: flagButtons[3], "Flag 4",
// calls ChangeVar4.
var changeVar = new UnityAction[] { flags.ChangeVar1, flags.ChangeVar2, flags.ChangeVar3, flags.ChangeVar4, flags.ChangeVar5,
    flags.ChangeVar6, flags.ChangeVar7, flags.ChangeVar8, flags.ChangeVar9, flags.ChangeVar10 };
for (int i = 0; i < 10; i++) flagButtons[i].onClick.AddListener(changeVar[i]);
string flagsFile = Path.Combine(dataPath, "save_data.txt");

// 25 VivodChan.
var vivod = Build<VivodChan>("Debug Label", v => v.displayText = v.gameObject.AddComponent<Text>());

// ---- The first frame runs every Start ----
Engine.Step(0.1f);
Console.WriteLine("At start (what an earlier run saved):");
Print(3, "ButtonImageChanger1", $"the outfit shows '{Name(outfitImage)}'");
Print(7, "CanvasToggle", $"the menu canvas is {Shown(menuCanvas.enabled)}, its button shows '{Name(menuButton.image)}'");
// HasKey tells a first run, when PlayerPrefs holds no money yet, from a later one that finds the
// value saved before.
Print(12, "FungusVariableSaver", $"{(PlayerPrefs.HasKey("money") ? "restored" : "none saved:")} {Ints("money", "number")}");
Print(16, "Music", MusicState());
Print(18, "SaveLoad", $"PlayerPrefs chach {PlayerPrefs.GetInt("chach")}, pony '{PlayerPrefs.GetString("pony")}'");
Print(21, "SoundToggle", SoundState());
Print(24, "VariableManager", $"the flags in save_data.txt: {File.ReadAllText(flagsFile)}");

// ---- The player plays ----
Console.WriteLine("Play:");
Print(1, "ButtonController", $"{ButtonState(ask)}; {ButtonState(pay)}; {ButtonState(ghost)}");

Point(choiceImage, true);
string hoverSprite = Name(choiceImage);
var hitboxHovered = choiceImage.rectTransform.sizeDelta;
Point(choiceImage, false);
Print(2, "ButtonHover", $"pointer over 'Choice': '{hoverSprite}'; out: '{Name(choiceImage)}'");

wearPajamas.onClick.Invoke();
string afterPajamas = Name(outfitImage);
wearFormal.onClick.Invoke();
Print(3, "ButtonImageChanger1", $"'pajamas' has no sprite, the outfit stays '{afterPajamas}'; 'formal': '{Name(outfitImage)}'");

gadgetScreen.SetActive(true);
Engine.Step(0.1f);
Print(4, "ButtonImageChanger42", $"the gadget screen opens: {string.Join(",", gadgets.Select(Name))}");

string lampsBefore = Lamps();
power.onClick.Invoke();
Engine.Step(0.1f);
Print(5, "ButtonImageSwitcher", $"lamps {lampsBefore}; after Power (value 1): {Lamps()}");

string scalersOnEnable = Scalers();
// 1.5 lies outside the 0..1 range that a CanvasScaler's matchWidthOrHeight blends over, so the
// printed match shows how the manager treats an out-of-range value.
scalerManager.SetMatchWidthOrHeight(1.5f);
scalerManager.SetTargetResolution(new Vector2(1280, 720));
Print(6, "CanvasScalerManager", $"on enable {scalersOnEnable}; SetMatchWidthOrHeight(1.5), SetTargetResolution: {Scalers()}");

menuButton.onClick.Invoke();
Print(7, "CanvasToggle", $"a click: the canvas is {Shown(menuCanvas.enabled)}, its button '{Name(menuButton.image)}'; "
    + $"saved CanvasHidden {PlayerPrefs.GetInt("CanvasHidden")}");

// The player picks "Follow Chach"; the story records it.
foreach (var (key, value) in new[] { ("prom", 2), ("adm", 2), ("izdat", 1), ("nol", 1) }) flowchart.SetIntegerVariable(key, value);
continueButton.onClick.Invoke();
Print(9, "FlowchartVariableManager", $"prom 2, adm 2, izdat 1, nol 1: {Ints("chach", "pony", "money", "obchach", "obpony", "obmoney")}");
Print(1, "ButtonController", $"after RefreshButtons: {ButtonState(ask)}; {ButtonState(pay)}");

for (int i = 0; i < 3; i++) talk.onClick.Invoke();
// Substring(16) drops the 16-character prefix "Fungus message: "; the query runs only when Print
// joins it, over every message logged so far.
var sent = log.Where(line => line.StartsWith("Fungus message: ")).Select(line => line.Substring(16));
Print(10, "FungusMessageSender", $"Talk x3 sends {string.Join(", ", sent)}; status '{Str("sentMessagesStatus")}'");

textManager.ExportText();
string exported = File.ReadAllText(textManager.outputPath);
File.WriteAllText(textManager.outputPath, exported.Replace("Where am I?", "Where is everyone?"));
textManager.ImportText();
// Split gives one more piece than there are occurrences, so three "blockType" entries give four
// pieces and a count of 3.
Print(11, "FungusTextManager", $"Export Text wrote {exported.Split("blockType").Length - 1} entries (Say, Menu, SetText); "
    + $"the Say edited in the file, Import Text: '{Field(say, "storyText").GetValue(say)}'");

saveStats.onClick.Invoke();
// money is zeroed between Save Stats and Load Stats, so the value printed after loading can only
// have come from PlayerPrefs.
flowchart.SetIntegerVariable("money", 0);
loadStats.onClick.Invoke();
Print(12, "FungusVariableSaver", $"Save Stats (money {PlayerPrefs.GetInt("money")}), money 0, Load Stats: {Ints("money")}");

gameSave.saveButton.onClick.Invoke();
var saveLines = File.ReadAllLines(Path.Combine(dataPath, "save_game.txt"));
// The first line and every line from the twelfth on are shown; with 12 lines, Skip(11) leaves only
// the last, and with fewer than 12 the join is empty.
Print(13, "GameSaveLoad", $"Save writes {saveLines.Length} lines: {saveLines[0]}, ..., {string.Join(", ", saveLines.Skip(11))}");
// StoryForgets sets chach to 0 and pony's string to "nobody", so values brought back by loading
// can be told from those still in memory.
StoryForgets();
gameSave.loadButton1.onClick.Invoke();
Print(13, "GameSaveLoad", $"the story forgets, Load Slot 1: {Ints("chach", "pony")}, pony '{Str("pony")}'");

var pictures = new List<string> { Name(galleryImage) };
// The first picture plus four clicks; when the canvas is inactive after a click, "canvas hidden"
// is recorded instead of the image's sprite.
for (int i = 0; i < 4; i++)
{
    nextImage.onClick.Invoke();
    pictures.Add(galleryCanvas.gameObject.activeSelf ? Name(galleryImage) : "canvas hidden");
}
imageChanger.gameObject.SetActive(false);
imageChanger.gameObject.SetActive(true);
Print(14, "ImageChanger", $"{string.Join(", ", pictures)}; enabled again: {Name(galleryImage)}, {Shown(galleryCanvas.gameObject.activeSelf)}");

Print(15, "MatchButtonHitboxToImage", $"hitbox {hitboxAtAwake} at Awake, {hitboxHovered} on hover, {choiceImage.rectTransform.sizeDelta} after");

// The music may already be playing because of a state saved by an earlier run; only when it is not
// is the button clicked to start it.
if (!musicSource.isPlaying)
{
    musicButton.onClick.Invoke();
    // 15 frames of 0.1 s, so a change that takes several frames, such as a fade, can finish before
    // the state is printed.
    Run(1.5f);
    Print(16, "Music", "music button: " + MusicState());
}
music.nextTrackButton.onClick.Invoke();
Run(1.5f);
Print(16, "Music", "Next Track, after the fade: " + MusicState());
music.volumeSlider.value = 0.6f;
for (int i = 0; i < 3; i++) music.volumeUpButton.onClick.Invoke();
music.volumeDownButton.onClick.Invoke();
// Runs through the rest of the current clip and 1.5 s more: a 25 s clip at 3 s needs 23.5 s, 235
// frames, so the track ends before the report.
Run(musicSource.clip.length - musicSource.time + 1.5f);
Print(16, "Music", $"slider 0.6, Up x3, Down (saved {PlayerPrefs.GetFloat("volume"):0.##}); the track ended: {MusicState()}");
musicButton.onClick.Invoke();
Engine.Step(0.1f);
Print(16, "Music", $"music button: {MusicState()}; saved music {PlayerPrefs.GetInt("music")}");

foreach (var (spot, panel) in popups)
{
    bool afterStart = panel.activeSelf;
    Point(spot, true);
    bool whileOver = panel.activeSelf;
    Point(spot, false);
    Print(17, spot.GetType().Name, $"'{panel.name}' {Shown(afterStart)}; pointer over '{spot.name}': {Shown(whileOver)}; "
        + $"pointer out: {Shown(panel.activeSelf)}");
}

flowchart.SetStringVariable("pony", "a friend");
quickSave.onClick.Invoke();
string quickSaved = $"chach {PlayerPrefs.GetInt("chach")}, pony '{PlayerPrefs.GetString("pony")}'";
StoryForgets();
quickLoad.onClick.Invoke();
Print(18, "SaveLoad", $"Quick Save: {quickSaved}; the story forgets, Quick Load: {Ints("chach")}, pony '{Str("pony")}'");

string scales = Scale();
Screen.width = 1280;
Screen.height = 1024;
Run(0.6f);
scales += "; resized: " + Scale();
screenScaler.SetReferenceResolution(0, 720);
screenScaler.SetReferenceResolution(1280, 720);
Print(19, "ScreenScaler", $"{scales}; (0, 720) rejected, SetReferenceResolution(1280, 720): {Scale()}");

playPointerEnter.Invoke();
// LastLog picks the latest message from 'UI Sounds', so the hover and the click are each read
// right after their own call.
string hoverSound = LastLog("AudioSource 'UI Sounds'");
playButton.onClick.Invoke();
Print(20, "SoundOnButtonClick", $"pointer over Play: {hoverSound}; click: {LastLog("AudioSource 'UI Sounds'")}");

soundButton.onClick.Invoke();
Print(21, "SoundToggle", $"a click: {SoundState()}; saved IsSoundOn {PlayerPrefs.GetInt("IsSoundOn")}");

// A fixed date, so every run prints the same strings; CurrentCulture was set to invariant at the
// top, which also fixes month names and separators.
var date = new DateTime(2017, 4, 24, 18, 29, 26);
var formats = new[] { StandardFormat.longDate, StandardFormat.shortTime, StandardFormat.sortableDate };
// Each format is looked up in vals and applied with DateTime.ToString; a format missing from vals
// would throw KeyNotFoundException.
Print(22, "StandardFormatValues", $"{StandardFormatValues.vals.Count} formats; a save slot's date: "
    + string.Join(", ", formats.Select(f => $"{f} '{date.ToString(StandardFormatValues.vals[f])}'")));

string doorBefore = Name(door.targetImage);
door.targetButton.onClick.Invoke();
Engine.Step(0.1f);
Print(23, "VariableButton", $"the door '{doorBefore}'; a click (value 1): '{Name(door.targetImage)}'");

flags.resetButton.onClick.Invoke();
string afterReset = File.ReadAllText(flagsFile);
// Indices 0, 3 and 9 are Flag 1, 4 and 10; only Flag 1 is the changingButton, so only its sprite
// is printed.
foreach (int i in new[] { 0, 3, 9 }) flagButtons[i].onClick.Invoke();
Print(24, "VariableManager", $"Reset Flags: {afterReset}; Flag 1, 4, 10: {File.ReadAllText(flagsFile)}, Flag 1 '{Name(flagButtons[0].image)}'");

Print(25, "VivodChan", $"the label reads '{vivod.displayText.text}'");

var rolls = new List<string>();
// Four rolls, then Clear History, then one more roll; after each click the button's name, the
// number and the history are recorded.
foreach (var button in new[] { roll, roll, roll, roll, clearHistory, roll })
{
    button.onClick.Invoke();
    rolls.Add($"{button.name} {Int("number")} '{Str("numberHistory")}'");
}
Print(26, "RandomNumberGenerator", $"number and history in 1..3: {string.Join(", ", rolls)}");

// ---- The player saves and quits ----
// Save Stats writes all PlayerPrefs now; the quit after it writes them too.
Console.WriteLine("Save and quit:");
saveStats.onClick.Invoke();
Print(12, "FungusVariableSaver", $"Save Stats; playerprefs.json: {File.ReadAllText(Path.Combine(dataPath, "playerprefs.json"))}");
exitButton.onClick.Invoke();
Print(8, "ExitButton", LastLog("Application.Quit"));

// ---- Helpers ----

string Lamps() => string.Join(", ", lamps.Select(lamp => Name(lamp.image)));

// The integer variable of the key; for pony this is the IntegerVariable, not the StringVariable
// that shares the name.
int Int(string key) => flowchart.GetIntegerVariable(key);

string Str(string key) => flowchart.GetStringVariable(key);

string Ints(params string[] keys) => string.Join(", ", keys.Select(key => $"{key} {Int(key)}"));

void StoryForgets()
{
    flowchart.SetIntegerVariable("chach", 0);
    flowchart.SetStringVariable("pony", "nobody");
}

// clip?.name keeps the report working while no clip is set; the null then prints as nothing
// between the quotes.
string MusicState() => $"{(musicSource.isPlaying ? "playing" : "stopped at")} '{musicSource.clip?.name}' {musicSource.time:0.#} s, "
    + $"volume {musicSource.volume:0.##}{(musicSource.mute ? " muted" : "")}, button '{Name(musicButton.image)}'";

string SoundState() => $"button '{Name(soundButton.image)}', Music muted {musicSource.mute}, UI Sounds muted {uiSounds.myFX.mute}";

string Scale() => $"{Screen.width}x{Screen.height} scale {screenScaler.GetCurrentScaleFactor():0.###}, camera {mainCamera.orthographicSize:0.#}";

string LastLog(string start) => log.LastOrDefault(line => line.StartsWith(start));

static void Print(int job, string component, string text) => Console.WriteLine($"{job} {component}: {text}");

static string Name(Image image) => image.sprite?.name;

static string Shown(bool shown) => shown ? "shown" : "hidden";

// Needs a Text on the button or its children; only buttons made with labelled set to true have
// one.
static string ButtonState(Button button) =>
    $"'{button.name}' {Shown(button.gameObject.activeSelf)}, interactable {button.interactable}, '{button.GetComponentInChildren<Text>().text}'";

static string Scalers() => string.Join(", ", UnityEngine.Object.FindObjectsOfType<CanvasScaler>()
    .Select(s => $"{s.name} {s.uiScaleMode} {s.referenceResolution} match {s.matchWidthOrHeight:0.##}"));

// Steps frames of 0.1 s, the seconds divided by 0.1 and rounded up, so 1.5 s is 15 steps and a
// length that is not a multiple of 0.1 still runs at least that long.
static void Run(float seconds)
{
    for (int frame = 0; frame < Math.Ceiling(seconds / 0.1f); frame++) Engine.Step(0.1f);
}

// The event system's part: the pointer enters or leaves an object.
static void Point(Component target, bool enter)
{
    // One PointerEventData serves every handler; each IPointerEnterHandler or IPointerExitHandler
    // among the object's components gets the call, in the order GetComponents returns them.
    var pointer = new PointerEventData();
    if (enter) foreach (var handler in target.GetComponents<IPointerEnterHandler>()) handler.OnPointerEnter(pointer);
    else foreach (var handler in target.GetComponents<IPointerExitHandler>()) handler.OnPointerExit(pointer);
}

// An object as a scene loads it: inactive while set up, so Awake sees the fields.
static T Build<T>(string name, Action<T> setup = null) where T : Component, new()
{
    var go = new GameObject(name);
    go.SetActive(false);
    var component = go.AddComponent<T>();
    setup?.Invoke(component);
    // Activation is where the component wakes; a setup that throws leaves the object inactive.
    go.SetActive(true);
    return component;
}

static Image MakeImage(string name, Sprite sprite = null) => Build<Image>(name, image => image.sprite = sprite);

// A button with its Image, and a child Text when labelled.
static Button MakeButton(string name, bool labelled = false) => Build<Button>(name, button =>
{
    // The sprite's name is the button's name in lower case with hyphens for spaces: "Menu Button"
    // gives "menu-button".
    button.gameObject.AddComponent<Image>().sprite = new Sprite(name.ToLowerInvariant().Replace(' ', '-'));
    if (labelled) Build<Text>(name + " Label", t => t.text = name).gameObject.transform.SetParent(button.gameObject.transform);
});

static Button Bind(string name, params UnityAction[] calls)
{
    var button = MakeButton(name);
    foreach (var call in calls) button.onClick.AddListener(call);
    return button;
}

static ButtonController.ButtonData Data(Button button, string variable, params (Comparison type, int value, string text)[] conditions)
{
    var data = new ButtonController.ButtonData { Button = button, VariableName = variable };
    foreach (var (type, value, text) in conditions)
        data.Conditions.Add(new ButtonController.ButtonData.Condition { Type = type, Value = value, Text = text });
    return data;
}

static FungusMessageCondition Condition(string variable, Operator op, int value) =>
    new FungusMessageCondition { ИмяПеременной = variable, ОператорСравнения = op, ЗначениеДляСравнения = value };

static ButtonImageChanger1.VariableValueImagePair Pair(string value) =>
    new ButtonImageChanger1.VariableValueImagePair { value = value, image = new Sprite("outfit-" + value) };

// A saved scene's part: serialized fields, private or not, set by reflection.
static void Set(object target, params (string field, object value)[] fields)
{
    // Fields are set in the order given; the first unknown name throws, and the fields before it
    // stay set.
    foreach (var (field, value) in fields) Field(target, field).SetValue(target, value);
}

// Finds public and non-public instance fields of the object's runtime type; a private field
// declared in a base class is not found, and the call then throws ArgumentException.
static FieldInfo Field(object target, string field) =>
    target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
    ?? throw new ArgumentException($"{target.GetType().Name} has no field {field}");
