// Stand-in for CamBam, the CAD/CAM host program, which is not available here: the members the plug-in calls,
// and a window over a small selected drawing whose Plugins menu the plug-ins named on the command line fill.
using CamBam.CAD;
using CamBam.Geom;
using CamBam.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace CamBam {
	public enum Units { Millimeters, Inches, Centimeters, Meters, Thousandths }

	public static class Program {
		[STAThread]
		static void Main(string[] args) {
			var view = new CADView();
			var ui = CamBamUI.MainUI = new CamBamUI { ActiveView = view };
			var points = new PointList();
			points.Points.AddRange(new[] { new Point3F(20, 80, 0), new Point3F(80, 20, 0) });
			view.Selection.AddRange(new Entity[] {
				new Region { OuterCurve = Box(0, 0, 100, 100), HoleCurves = new[] { Box(40, 40, 60, 60) } },
				new Circle { Center = new Point3F(150, 50, 0), Radius = 30 },
				points });
			foreach (string dll in args)
				foreach (Type t in Assembly.LoadFrom(dll).GetExportedTypes())
					t.GetMethod("InitPlugin", new[] { typeof(CamBamUI) })?.Invoke(null, new object[] { ui });
			var strip = new MenuStrip();
			strip.Items.Add(ui.Menus.mnuPlugins);
			var form = new Form { Text = "CamBam stand-in", MainMenuStrip = strip };
			form.Controls.Add(strip);
			Application.Run(form);
		}

		public static Polyline Box(double x0, double y0, double x1, double y1) {
			var box = new Polyline { Closed = true };
			box.Points.AddRange(new[] { new Point3F(x0, y0, 0), new Point3F(x1, y0, 0), new Point3F(x1, y1, 0), new Point3F(x0, y1, 0) });
			return box;
		}
	}
}

namespace CamBam.Geom {
	public struct Point3F {
		public double X, Y, Z;
		public Point3F(double x, double y, double z) {
			X = x; Y = y; Z = z;
		}
	}

	public class Point3FArray : List<Point3F> {
	}
}

namespace CamBam.Util {
	public static class TextTranslation {
		/// <summary>
		/// This stub returns the text unchanged, where CamBam translates it into the user's
		/// interface language.
		/// </summary>
		public static string Translate(string text) => text;
	}
}

namespace CamBam.CAD {
	public abstract class Entity {
	}

	public class Polyline : Entity {
		public List<Point3F> Points = new List<Point3F>();
		public bool Closed;
		// The stand-in has no arcs.
		public Polyline RemoveArcs(double tolerance) => this;
	}

	public class Region : Entity {
		public Polyline OuterCurve;
		public Polyline[] HoleCurves;
	}

	public class Circle : Entity {
		public Point3F Center;
		public double Radius;
		public Polyline ToPolyline() {
			var polygon = new Polyline { Closed = true };
			for (int i = 0; i < 64; i++)
				polygon.Points.Add(new Point3F(Center.X + Radius * Math.Cos(i * Math.PI / 32), Center.Y + Radius * Math.Sin(i * Math.PI / 32), Center.Z));
			return polygon;
		}
	}

	public class PointList : Entity {
		public Point3FArray Points = new Point3FArray();
	}

	public class Layer {
		public string Name;
		public List<Entity> Entities = new List<Entity>();
	}

	public class CADFile {
		public Units DrawingUnits;
		public List<Layer> Layers = new List<Layer>();
		public Layer CreateLayer(string name) {
			Layers.Add(new Layer { Name = name });
			return Layers.Last();
		}
	}

	public class ShapeList : List<Entity> {
		public void AddSelectedEntities(ICADView view) {
			AddRange(view.SelectedEntities.Cast<Entity>());
		}

		public void GetExtrema(ref Point3F min, ref Point3F max) {
			var points = this.SelectMany(e => e is PointList list ? list.Points : e is Region region ? region.OuterCurve.Points : e is Circle circle ? circle.ToPolyline().Points : (e as Polyline ?? new Polyline()).Points).ToList();
			min = new Point3F(points.Min(p => p.X), points.Min(p => p.Y), 0);
			max = new Point3F(points.Max(p => p.X), points.Max(p => p.Y), 0);
		}
	}
}

namespace CamBam.UI {
	public interface ICADView {
		CADFile CADFile { get; }
		object[] SelectedEntities { get; }
		List<object> Selection { get; }
		void RefreshView();
	}

	public class CADView : ICADView {
		public CADFile CADFile { get; } = new CADFile();
		public List<object> Selection { get; } = new List<object>();
		public object[] SelectedEntities => Selection.ToArray();
		/// <summary>
		/// Instead of redrawing the drawing as CamBam does, this stub prints each layer's name and
		/// a count of its entities by type to the console.
		/// </summary>
		public void RefreshView() {
			foreach (Layer layer in CADFile.Layers)
				Console.WriteLine(layer.Name + ": " + string.Join(", ", layer.Entities.GroupBy(e => e.GetType().Name, (name, e) => e.Count() + " " + name)));
		}
	}

	public class Menus {
		public ToolStripMenuItem mnuPlugins = new ToolStripMenuItem("Plugins");
	}

	public class CamBamUI {
		public static CamBamUI MainUI;
		public Menus Menus = new Menus();
		public ICADView ActiveView;
	}
}
