using CamBam;
using CamBam.CAD;
using CamBam.Geom;
using CamBam.UI;
using System;
using System.Linq;
using System.Windows.Forms;
using VoronoiBuilder;
using Xunit;

namespace Tests {
	class Text : Entity {
	}

	public class PluginTests {
		public PluginTests() {
			Params.shapeIndex = 0;
			Params.diagramIndex = 1;
			Params.randomness = 0;
			Params.minSize = 0;
			Params.showPoints = false;
		}

		// Runs a job as CamBam does: the plug-in's menu entry over the selection, then the dialog's OK.
		static Layer Run(params Entity[] selection) {
			var view = new CADView();
			view.Selection.AddRange(selection);
			var ui = CamBamUI.MainUI = new CamBamUI { ActiveView = view };
			VoronoiPlugin.InitPlugin(ui);
			EventHandler pressOk = null;
			pressOk = (sender, e) => {
				if (Application.OpenForms.Count > 0) {
					Application.Idle -= pressOk;
					Application.OpenForms[0].AcceptButton.PerformClick();
				}
			};
			Application.Idle += pressOk;
			ToolStripItem entry = ui.Menus.mnuPlugins.DropDownItems[0];
			Assert.Equal("Voronoi Builder", entry.Text);
			entry.PerformClick();
			return view.CADFile.Layers.Single();
		}

		[Theory]
		[InlineData(0, 0, false, 60)] // thin: 5 lines each way, cut into 6 at the crossings
		[InlineData(1, 0, false, 36)] // thick: a cell a seed
		[InlineData(1, 0, true, 32)] // the 4 cells in the hole go
		[InlineData(1, 15, false, 16)] // the edge cells are 10 wide
		[InlineData(1, 25, false, 0)]
		public void SquareGridInSquare(int diagram, double minSize, bool hole, int pieces) {
			Params.detailIndex = 1;
			Params.diagramIndex = diagram;
			Params.minSize = minSize;
			Polyline square = Program.Box(0, 0, 100, 100);
			Layer layer = Run(hole ? new Region { OuterCurve = square, HoleCurves = new[] { Program.Box(30, 30, 70, 70) } } : (Entity)square);
			Assert.Equal(pieces, layer.Entities.Count);
			Assert.All(layer.Entities, e => Assert.Equal(diagram == 1, ((Polyline)e).Closed));
		}

		[Fact]
		public void DelaunayOverThreeManualPointsGivesOneTriangle() {
			Params.shapeIndex = 1;
			Params.detailIndex = 6;
			var points = new PointList();
			points.Points.AddRange(new[] { new Point3F(10, 10, 0), new Point3F(90, 10, 0), new Point3F(50, 90, 0) });
			Layer layer = Run(Program.Box(0, 0, 100, 100), points, new Text());
			Assert.Equal(Params.layerName, layer.Name);
			Assert.Equal(3, ((Polyline)layer.Entities.Single()).Points.Count);
		}

		[Fact]
		public void ShowPointsAddsTheDiamondGridSeeds() {
			Params.detailIndex = 4;
			Params.showPoints = true;
			// 6 x 6 corners and 5 x 5 centres of the 20-unit squares
			Assert.Equal(61, Run(Program.Box(0, 0, 100, 100)).Entities.OfType<PointList>().Single().Points.Count);
		}
	}
}
