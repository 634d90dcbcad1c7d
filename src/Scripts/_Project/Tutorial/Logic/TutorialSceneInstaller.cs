/*
 * Registers TutorialSceneManager with Zenject as the single ITutorialSceneManager and passes the
 * serialized scene data to its constructor; NonLazy builds it when bindings install rather than at
 * first injection.
 */
using ElleLia.VF.Tutorial.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Tutorial.Logic
{
    [CreateAssetMenu(menuName = "Installers/Tutorial/Tutorial Scene Installer", fileName = "Tutorial_Scene_Installer")]
    public class TutorialSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField]
        private TutorialSceneData _data;

        public override void InstallBindings()
        {
            Container.Bind<ITutorialSceneManager>()
                     .To<TutorialSceneManager>()
                     .AsSingle()
                     .WithArguments(_data)
                     .NonLazy();
        }
    }
}
