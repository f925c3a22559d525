// The host's part, for a try-out: it creates a palette's KatalogView, hands it its values, shows it
// in a window and prints what the CAD host would insert.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using BrideBex.Common.GeometryHandler;
using Style = BrideBex.Common.GeometryHandler.Style;

namespace Produktkatalog.Example
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            bool galmeDex = args.Length == 5 && args[0] == "GalmeDex";
            if (!galmeDex && !(args.Length == 2 && args[0] == "Daldazo"))
            {
                Console.WriteLine("usage: Produktkatalog.Example Daldazo <catalogue folder>");
                Console.WriteLine("       Produktkatalog.Example GalmeDex <catalogue folder> <country> <CAD version> <office standard folder>");
                return 1;
            }

            var app = new Application();
            var window = new Window { Title = args[0], Width = 420, Height = 800 };
            // The KatalogView is made first: its constructor registers the loading of the palette's
            // assemblies, which the Host methods below need.
            if (galmeDex)
            {
                var katalog = new GalmeDex.Produktkatalog.UI.KatalogView();
                window.Content = katalog;
                HostGalmeDex(katalog, window, args);
            }
            else
            {
                var katalog = new BrideBex.Daldazo.Produktkatalog.UI.KatalogView();
                window.Content = katalog;
                HostDaldazo(katalog, window, args);
            }

            int exitCode = app.Run(window);
            // The CAD host outlives its palette, so what the palette sends on close still arrives.
            Console.WriteLine("The window is closed; press Enter to end.");
            Console.ReadLine();
            return exitCode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void HostDaldazo(BrideBex.Daldazo.Produktkatalog.UI.KatalogView katalog, Window window, string[] args)
        {
            var view = katalog.ViewModel;
            void Insert() => PrintInsertion(view.ProduktModel.Geometry.GeometryComponents, view.ProduktModel.InsertionOffset,
                ("Rohr", view.ProduktModel.Styles.RohrStyle), ("Dichtung", view.ProduktModel.Styles.DichtungStyle));

            view.TitleChanged += title => window.Dispatcher.Invoke(() => window.Title = title);
            view.GenerateGeometry += Insert;
            view.ResetGeometry += () => Console.WriteLine("reset: the host removes the previewed product");
            katalog.ApplyRequest += () => { Insert(); window.Close(); };
            katalog.CancelRequest += window.Close;
            window.Closed += (s, e) => katalog.DeleteMe();

            katalog.SetScanPath(args[1]);
            katalog.SetInitObject(window);
            katalog.TextureFunction = PickTexture;
            window.Loaded += (s, e) => katalog.SetIsLoaded(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void HostGalmeDex(GalmeDex.Produktkatalog.UI.KatalogView katalog, Window window, string[] args)
        {
            var view = katalog.ViewModel;
            void Insert() => PrintInsertion(view.ProduktModel.Geometry.GeometryComponents, view.ProduktModel.InsertionOffset,
                ("Common", view.ProduktModel.Styles.CommonStyle));

            view.TitleChanged += title => window.Dispatcher.Invoke(() => window.Title = title);
            view.GenerateGeometry += Insert;
            view.ResetGeometry += () => Console.WriteLine("reset: the host removes the previewed product");
            view.ClosePlugin += () => window.Dispatcher.Invoke(window.Close);
            katalog.ApplyRequest += () => { Insert(); window.Close(); };
            katalog.CancelRequest += window.Close;
            window.Closed += (s, e) => katalog.DeleteMe();

            katalog.SetScanPath(args[1]);
            katalog.SetCountry(args[2]);
            katalog.SetAllplanVersion(args[3]);
            katalog.SetOfficeStdPath(args[4]);
            katalog.SetInitObject(window);
            katalog.TextureFunction = PickTexture;
            window.Loaded += (s, e) => katalog.SetIsLoaded(true);
        }

        /// <summary>
        /// The host's texture choice: a file picker; null when cancelled.
        /// </summary>
        private static string PickTexture(string current)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { FileName = current ?? string.Empty };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        private static void PrintInsertion(Dictionary<string, PRO3D> parts, Point3D offset, params (string Name, Style Style)[] styles)
        {
            Console.WriteLine("insert:");
            foreach (var part in parts)
                Console.WriteLine($"  part {part.Key}: {part.Value.Geometry.Count} geometries");
            foreach (var (name, style) in styles)
                Console.WriteLine($"  style {name}: color {style.Color}, pen {style.Pen}, face {style.Face}, stroke {style.Stroke}, layer {style.Layer}, texture '{style.Texture}'");
            Console.WriteLine($"  insertion offset: {offset.X}, {offset.Y}, {offset.Z}");
        }
    }
}
