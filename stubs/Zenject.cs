// Stand-in for Zenject: bindings made by an installer; constructing the bound classes with their arguments and
// the bound instances is handed to Microsoft.Extensions.DependencyInjection.
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;

namespace Zenject
{
    public abstract class ScriptableObjectInstaller : UnityEngine.ScriptableObject
    {
        public DiContainer Container { get; internal set; }

        public abstract void InstallBindings();
    }

    public class DiContainer
    {
        private readonly ServiceCollection _services = new ServiceCollection();
        private readonly List<ConcreteBinder> _bindings = new List<ConcreteBinder>();
        private ServiceProvider _provider;

        public void BindInstance<T>(T p_instance) where T : class => _services.AddSingleton(p_instance);

        public ConcreteBinder Bind<TContract>()
        {
            ConcreteBinder binder = new ConcreteBinder(typeof(TContract));
            _bindings.Add(binder);
            return binder;
        }

        /// <summary>Runs the installer, then creates what it bound as non-lazy.</summary>
        public void Install(ScriptableObjectInstaller p_installer)
        {
            p_installer.Container = this;
            p_installer.InstallBindings();

            foreach (ConcreteBinder binding in _bindings)
            {
                _services.AddSingleton(binding.Contract, x => ActivatorUtilities.CreateInstance(x, binding.Concrete, binding.Arguments));
            }

            _provider = _services.BuildServiceProvider();

            foreach (ConcreteBinder binding in _bindings.FindAll(x => x.IsNonLazy))
            {
                _provider.GetRequiredService(binding.Contract);
            }
        }

        /// <summary>
        /// Resolve works only after Install has built the provider; before that _provider is null
        /// and the call throws, while Zenject resolves bindings without any installer.
        /// </summary>
        public T Resolve<T>() => _provider.GetRequiredService<T>();
    }

    public class ConcreteBinder
    {
        internal readonly Type Contract;
        internal Type Concrete;
        internal object[] Arguments = Array.Empty<object>();
        internal bool IsNonLazy;

        internal ConcreteBinder(Type p_contract) => Contract = Concrete = p_contract;

        public ConcreteBinder To<TConcrete>()
        {
            Concrete = typeof(TConcrete);
            return this;
        }

        public ConcreteBinder AsSingle() => this;

        public ConcreteBinder WithArguments(params object[] p_arguments)
        {
            Arguments = p_arguments;
            return this;
        }

        public ConcreteBinder NonLazy()
        {
            IsNonLazy = true;
            return this;
        }
    }
}
