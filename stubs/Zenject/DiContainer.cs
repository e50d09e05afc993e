// Stand-in for Zenject's DiContainer, binding chains and [Inject] (Zenject): constructor injection for plain classes, [Inject] members through the class hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Zenject
{
    /// <summary>
    /// Zenject's InjectAttribute also takes Optional and Id; this one takes neither, so every
    /// marked member must resolve or Resolve throws.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Constructor)]
    public class InjectAttribute : Attribute
    {
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }
    }

    public class Binder
    {
        internal enum Scope { Transient, Single }

        internal Type[] Contracts;
        internal Type Concrete;
        internal bool HasInstance;
        internal object Instance;
        internal bool FromHierarchy;
        internal Scope Lifetime = Scope.Transient;
        internal bool IsNonLazy;
        internal object[] Arguments;

        internal Binder(Type[] contracts, Type concrete)
        {
            Contracts = contracts;
            Concrete = concrete;
        }

        /// <summary>
        /// Any object is kept without a type check; Zenject's FromInstance checks the instance
        /// against the contracts, while here a mismatch shows only as a cast failure in
        /// Resolve&lt;T&gt;.
        /// </summary>
        public Binder FromInstance(object instance)
        {
            HasInstance = true;
            Instance = instance;
            return this;
        }

        public Binder FromComponentInHierarchy()
        {
            FromHierarchy = true;
            return this;
        }

        public Binder AsSingle()
        {
            Lifetime = Scope.Single;
            return this;
        }

        public Binder AsTransient()
        {
            Lifetime = Scope.Transient;
            return this;
        }

        public Binder NonLazy()
        {
            IsNonLazy = true;
            return this;
        }

        public Binder WithArguments(params object[] args)
        {
            Arguments = args;
            return this;
        }
    }

    public class Binder<TContract> : Binder
    {
        internal Binder(Type[] contracts) : base(contracts, typeof(TContract))
        {
        }
    }

    public class DiContainer
    {
        private readonly Dictionary<Type, List<Binder>> bindings = new Dictionary<Type, List<Binder>>();
        private readonly List<Binder> all = new List<Binder>();
        private readonly Dictionary<Type, object> singles = new Dictionary<Type, object>();
        private readonly List<Type> building = new List<Type>();

        public DiContainer()
        {
            Bind<DiContainer>().FromInstance(this);
        }

        public Binder<T> Bind<T>() => Add(new Binder<T>(new[] { typeof(T) }));

        public Binder BindInterfacesAndSelfTo<T>() => Add(new Binder(typeof(T).GetInterfaces().Append(typeof(T)).ToArray(), typeof(T)));

        public T Resolve<T>() => (T)Resolve(typeof(T));

        public object Resolve(Type contract)
        {
            // A List<T> contract is looked up as a binding of its own here, and several bindings
            // of one type throw; Zenject resolves such a list to every match.
            if (!bindings.TryGetValue(contract, out var list) || list.Count == 0)
            {
                throw new ZenjectException($"Unable to resolve '{contract.FullName}': nothing is bound to it{Chain()}.");
            }
            if (list.Count > 1)
            {
                throw new ZenjectException($"Found {list.Count} bindings for '{contract.FullName}' where one was expected{Chain()}.");
            }
            return Get(list[0], contract);
        }

        public void Inject(object injectable) => InjectMembers(injectable, new List<object>());
        internal void ResolveNonLazy()
        {
            foreach (var binder in all.Where(b => b.IsNonLazy).ToArray())
            {
                Get(binder, binder.Contracts.FirstOrDefault() ?? binder.Concrete);
            }
        }

        private TBinder Add<TBinder>(TBinder binder) where TBinder : Binder
        {
            all.Add(binder);
            foreach (var contract in binder.Contracts)
            {
                if (!bindings.TryGetValue(contract, out var list))
                {
                    bindings[contract] = list = new List<Binder>();
                }
                list.Add(binder);
            }
            return binder;
        }

        private object Get(Binder binder, Type contract)
        {
            if (binder.HasInstance)
            {
                return binder.Instance;
            }
            if (binder.Lifetime == Binder.Scope.Single && singles.TryGetValue(binder.Concrete, out var single))
            {
                return single;
            }
            var made = binder.FromHierarchy ? FindInScene(contract) : Instantiate(binder.Concrete, binder.Arguments);
            if (binder.Lifetime == Binder.Scope.Single)
            {
                singles[binder.Concrete] = made;
            }
            return made;
        }

        private object FindInScene(Type contract) =>
            UnityEngine.Object.FindObjectsOfType<UnityEngine.Component>(true).Where(contract.IsInstanceOfType)
                .OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault()
            ?? throw new ZenjectException($"No scene component of type '{contract.FullName}' was found{Chain()}.");

        private object Instantiate(Type type, IEnumerable<object> extraArgs)
        {
            if (typeof(UnityEngine.Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ZenjectException($"Cannot construct '{type.FullName}': bind an instance to it (FromInstance or FromComponentInHierarchy){Chain()}.");
            }
            if (building.Contains(type))
            {
                throw new ZenjectException("Circular dependency: " + string.Join(" -> ", building.Append(type).Select(t => t.Name)));
            }
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.IsDefined(typeof(InjectAttribute)))
                .ThenByDescending(c => c.GetParameters().Length)
                .FirstOrDefault() ?? throw new ZenjectException($"'{type.FullName}' has no public constructor{Chain()}.");
            // Arguments that no parameter or member takes are dropped silently here, whereas
            // Zenject throws when passed arguments go unused.
            var args = extraArgs?.ToList() ?? new List<object>();
            building.Add(type);
            try
            {
                var values = constructor.GetParameters().Select(p => Value(p.ParameterType, args)).ToArray();
                var made = Invoke(() => constructor.Invoke(values));
                InjectMembers(made, args);
                return made;
            }
            finally
            {
                building.RemoveAt(building.Count - 1);
            }
        }

        private void InjectMembers(object target, List<object> args)
        {
            var chain = new List<Type>();
            for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var t in chain)
            {
                foreach (var field in t.GetFields(flags).Where(f => f.IsDefined(typeof(InjectAttribute))))
                {
                    field.SetValue(target, Value(field.FieldType, args));
                }
                foreach (var property in t.GetProperties(flags).Where(p => p.IsDefined(typeof(InjectAttribute))))
                {
                    property.SetValue(target, Value(property.PropertyType, args));
                }
            }
            foreach (var method in chain.SelectMany(t => t.GetMethods(flags)).Where(m => m.IsDefined(typeof(InjectAttribute))))
            {
                var values = method.GetParameters().Select(p => Value(p.ParameterType, args)).ToArray();
                Invoke(() => method.Invoke(target, values));
            }
        }

        private object Value(Type type, List<object> args)
        {
            var index = args.FindIndex(type.IsInstanceOfType);
            if (index < 0)
            {
                return Resolve(type);
            }
            var value = args[index];
            args.RemoveAt(index);
            return value;
        }

        private static object Invoke(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private string Chain() => building.Count == 0 ? "" : " (while building " + string.Join(" -> ", building.Select(t => t.Name)) + ")";
    }
}
