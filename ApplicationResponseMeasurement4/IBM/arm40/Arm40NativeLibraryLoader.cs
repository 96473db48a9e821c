using System;
using System.Timers;

namespace IBM.arm40
{
    public class Arm40NativeLibraryLoader
    {
        // name of the native implementation class.
        internal const String NATIVE_CLASS = "IBM.arm40.Arm40NativeImplementation";
        // name of the non-native implementation class.
        internal const String NON_NATIVE_CLASS = "IBM.arm40.Arm40NonNativeImplementation";
        // The Singleton instance of this loader class.
        private static Arm40NativeLibraryLoader loader = null;
        // boolean value indicating if the native library was loaded successfully.
        private bool nativeLibraryLoaded = false;
        // Arm40NativeInterface object pointing to either the native or non-native implementation.
        public static Arm40NativeInterface nativeInterface;
        // the name of the native class being used - NATIVE_CLASS or NON_NATIVE_CLASS.
        internal static String nativeClassName = NATIVE_CLASS;

        internal static Object nativeObject;

        // private default constructor for this singleton class. Loads the native library.
        private Arm40NativeLibraryLoader()
        {
            // Static field initializers run before the static constructor, so nativeClassName is
            // still NATIVE_CLASS here and the first load attempt always targets the native class.
            loadNativeLibrary();
            if (NativeLibraryLoaded)
            {
                nativeClassName = NATIVE_CLASS;
            }
            else
            {
                nativeClassName = NON_NATIVE_CLASS;
            }
        }

        //  ###### private methods ######

        // attempt to load the native library.
        private bool loadNativeLibrary()
        {
            if (!nativeLibraryLoaded)
            {
                try
                {
                    // A name without an assembly is looked up only in the calling assembly and the
                    // core library. A miss returns null, and CreateInstance then throws into the
                    // catch below.
                    Type type = Type.GetType(NativeClassName);
                    object classAsObject = Activator.CreateInstance(type);
                    nativeObject = classAsObject;
                    nativeLibraryLoaded = true;
                }
                catch (Exception nativeException)
                {
                    // Any failure leaves nativeObject null, so the static constructor installs the
                    // fallback.
                    System.Console.WriteLine(nativeException.Message);
                    nativeLibraryLoaded = false;
                }
            }
            return nativeLibraryLoaded;
        }

        // returns the implementation object in use.

        public static Arm40NativeInterface Implementation
        {
            get
            {
                // Throws InvalidCastException if the created type does not implement
                // Arm40NativeInterface.
                return (Arm40NativeInterface)nativeObject;
            }
        }

        public virtual bool NativeLibraryLoaded
        {
            get
            {
                return nativeLibraryLoaded;
            }
        }

        protected internal string NativeClassName
        {
            get
            {
                return nativeClassName;
            }
        }

        static Arm40NativeLibraryLoader()
        {
            // Runs once, before the first static member access, so Implementation never returns
            // null.
            loader = new Arm40NativeLibraryLoader();
            if (nativeObject == null)
            {
                nativeObject = new Arm40NonNativeImplementation(Arm40ErrorCodes.ARM40_MISC_PACKAGING_ERROR);
            }
        }
    }
}
