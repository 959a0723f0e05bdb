using System;

#if (NETFX_CORE || UNITY_WSA) && !UNITY_EDITOR
using Windows.Foundation;
#endif

namespace AOT
{
    /// <summary>
    /// This attribute can be applied to callback functions that will be invoked from native code.
    /// It helps AOT platforms generate native-compatible code, and called from native code smoothly.
    /// As a result, sometimes we can use il2cpp scripting backend instead of mono when building
    /// for standalone platforms.
    /// </summary>
    /// <example>
    /// <code>
    /// public class NewBehaviourScript : MonoBehaviour {
    ///   delegate void MyNativeFunctionCallback(IntPtr result);
    ///   [DllImport ("MyPluginName")]
    ///   static extern string MyNativeFunctionWithCallback(MyNativeFunctionCallback callback);
    /// 
    ///   [MonoPInvokeCallback(typeof(MyNativeFunctionCallback))]
    ///   static void FunctionCallback(IntPtr result) {
    ///     print("message from native code!");
    ///   }
    ///   void Start () {
    ///     MyNativeFunctionWithCallback(FunctionCallback);
    ///   }
    /// }
    /// </code>
    /// </example>
    /// <remarks>
    /// This attribute helps AOT (ahead of time compilation) platforms (such as iOS, WP8 and Windows Store App) to 
    /// use il2cpp scripting backend. In general, il2cpp unity executable can run much faster than mono based 
    /// executable because C++ code is highly optimized, and java script like performance penalty of Just-In-Time
    /// mono engine can be eliminated.
    /// 
    /// Currently on standalone platforms we still use mono scripting backend. But in the future we will switch all 
    /// standalone platform to use il2cpp scripting backend to maximize runtime performance.
    /// 
    /// Native plugin is one of the main scenario that P/invoke and reversed P/invoke methods.
    /// Although technically reversed P/invoke methods are supported by il2cpp, we need this attribute to 
    /// generate additional code for AOT platforms so that native code can find and call back these functions.
    /// 
    /// The il2cpp framework doesn't have characteristic problems mono has. For example, GC hole problem is specific
    /// on mono where GC may collect and free an object passed C# code to native code. Except for these scenarios that 
    /// marshal C# object to native code and call back later, normal native plugin code and script callback shouldn't need
    /// this attribute.
    /// 
    /// Native plugins that uses C# callbacks are very common on mobile. We need this attribute on those static fucntions
    /// that might be called from native code. It will be used when compiled by il2cpp backend, however it is ignored on 
    /// platforms that use mono.
    /// - iOS platform: Use static member functions with this attribute.
    /// Apps for this platform are compiled with il2cpp so we need this on all functions to callback from native.
    /// - WP8 and Windows Store App: Use global static member function with this attribute
    /// Universal app are by default using il2cpp backend, so we need to mark callback functions with this attribute.
    /// - Android and Standalone: No requirement, but you can use it for better platform compatibility.
    /// On Android and Standalone platforms, we use mono scripting backend so this attribute will not bring any difference. 
    /// </remarks>
    sealed public class MonoPInvokeCallbackAttribute : Attribute
    {
        /// <summary>
        /// Use this constructor to specify the type of delegate that invokes this method.
        /// </summary>
        /// <param name="type">Specifies the type of delegates which are native compatible.</param>
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
