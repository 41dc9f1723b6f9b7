namespace MIVEVEX.Xbox.Common.InversionOfControl
{
    using System.Collections.Generic;

    using Ninject;
    using Ninject.Modules;

    /// <summary>
    /// The app's one Ninject kernel. The start calls Initialize with its bindings before anything
    /// is resolved; concrete classes resolve through Ninject's implicit self-binding.
    /// </summary>
    public static class IoC
    {
        private static IKernel kernel = new StandardKernel();

        /// <summary>
        /// Replaces the kernel with one that holds the given bindings.
        /// </summary>
        public static void Initialize(params INinjectModule[] modules)
        {
            kernel = new StandardKernel(modules);
        }

        public static T Get<T>()
        {
            return kernel.Get<T>();
        }

        public static IEnumerable<T> GetAll<T>()
        {
            return kernel.GetAll<T>();
        }

        /// <summary>
        /// Fills the [Inject] properties of an object created with new.
        /// </summary>
        public static void Buildup(object instance)
        {
            kernel.Inject(instance);
        }
    }
}
