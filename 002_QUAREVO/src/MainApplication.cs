/*
 * Android entry point that copies the device's product name and manufacturer-plus-model string
 * into static MauiProgram fields, then hands app construction to MauiProgram.CreateMauiApp.
 */
using Android.App;
using Android.Runtime;
using Microsoft.Maui;

namespace QUAREVO
{
    [Application]
    public class MainApplication : MauiApplication
    {
        public MainApplication(nint handle, JniHandleOwnership ownership) : base(handle, ownership) { }
        
        public override void OnCreate()
        {
            MauiProgram.ProductName = Android.OS.Build.Product;
            MauiProgram.DeviceName = Android.OS.Build.Manufacturer + " " + Android.OS.Build.Model;
            // The fields are assigned before base startup, which builds the app, so setup code can
            // already read them.
            base.OnCreate();
        }
        protected override Microsoft.Maui.Hosting.MauiApp CreateMauiApp()
        {
            return MauiProgram.CreateMauiApp();
        }
    }
}
