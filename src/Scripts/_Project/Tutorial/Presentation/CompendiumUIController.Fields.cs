/*
 * Holds the compendium panel's state: the readonly sound collection, camera, entry list,
 * navigation arrows, scrollbar and shown entry, plus the tutorial manager and compendium
 * controller, which stay assignable.
 */
using ElleLia.VF.Tutorial.Logic;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Tutorial.Presentation
{
    public partial class CompendiumUIController
    {
        private const float SCROLLBAR_ARROW_RANGE = 0.1f;

        private readonly CompendiumUISFXCollection _sfxCollection;
        private readonly Camera _currentCamera;
        private readonly CompendiumPresentation.Entries _entries;
        private readonly Button _upNavigationArrow;
        private readonly Button _downNavigationArrow;
        private readonly Scrollbar _entriesScrollbar;
        private readonly CompendiumPresentation.Entry _entry;

        private ITutorialSceneManager _tutorialManager;
        private ICompendiumController _compendiumController;
    }
}
