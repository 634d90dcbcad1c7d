// Builds a little content, fires two tutorial entries by their triggers and prints what the popup shows.
using System;
using System.Linq;
using ElleLia.Core.UI.Data;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Tutorial.Data;
using ElleLia.VF.Tutorial.Example;
using ElleLia.VF.Tutorial.Presentation;
using UnityEngine;

// Ids 1 and 2 give each entry its own localization keys and asset names.
CompendiumEntrySO campfire = Assets.CompendiumEntry(1, "The campfire", "Settlers gather by the fire when the night falls.");
CompendiumEntrySO houses = Assets.CompendiumEntry(2, "Houses", "Every house shelters one family of settlers.");
ConstructionBlueprintSO houseBlueprint = Assets.Asset<ConstructionBlueprintSO>("House_Blueprint");
// The world trigger's _triggerName matches the collider name passed to EnterTrigger below.
TutorialEntrySO campfireEntry = Assets.TutorialEntry(campfire, Assets.Asset<TutorialEntryWorldTriggerSO>("Campfire_Trigger", ("_triggerName", "Campfire_Area")));
// This trigger refers to the same blueprint instance that is built below.
TutorialEntrySO housesEntry = Assets.TutorialEntry(houses, Assets.Asset<TutorialEntryConstructionBuiltTriggerSO>("House_Trigger", ("_constructionBlueprint", houseBlueprint)));

// No settlers are given, so the scene data holds an empty settler array.
Game game = new Game(Assets.SceneData(), new[] { campfireEntry, housesEntry }, new[] { campfire, houses });
game.Tutorial.SetCompendiumToggling(true);

Console.WriteLine("> The player walks into Campfire_Area and builds a house; a second and a half passes.");
game.EnterTrigger("Campfire_Area");
game.Construction.Build(houseBlueprint);
// 1.5 s runs 15 frames of 0.1 s, more than the entries' default delay of 1 second.
game.Advance(1.5f);
PrintPopup();

Console.WriteLine("> The player clicks the second tab.");
// Element 7 of the popup is Tabs, and RuntimeElements[1] is the second of its runtime objects.
game.Popup.PanelReferences.PanelElements[7].RuntimeElements[1].GetComponent<TutorialInformationTabController>().ButtonReference.onClick.Invoke();
PrintPopup();

Console.WriteLine("> The player presses Escape.");
game.Input.PressEscape();
PrintPopup();

// Reads the Texts, Headers and Tabs elements by their indices 4, 6 and 7 in the popup's element
// order, and prints only the state line while the popup is closed.
void PrintPopup()
{
    UiElement[] elements = game.Popup.PanelReferences.PanelElements;
    Console.WriteLine($"Popup open: {game.Popup.IsActive}; time scale: {Time.timeScale}; cursor visible: {Cursor.visible}");
    if (!game.Popup.IsActive)
    {
        return;
    }

    Console.WriteLine("  tabs:   " + string.Join(" | ", elements[7].RuntimeElements.Select(x => x.GetComponent<TutorialInformationTabController>().Label.text)));
    Console.WriteLine("  header: " + string.Join(" ", elements[6].RuntimeElements.Select(x => x.GetComponent<CompendiumHeaderElementReferences>().HeaderRef.text)));
    Console.WriteLine("  text:   " + string.Join(" ", elements[4].RuntimeElements.Select(x => x.GetComponent<CompendiumTextElementReferences>().TextRef.text)));
}
