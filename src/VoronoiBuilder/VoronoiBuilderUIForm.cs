/*
 * Shows a dialog built from a table of static Params fields; pressing OK copies the edited values
 * back into Params and builds a Voronoi or Delaunay pattern over the outlines and bounds given to
 * the constructor. Seed points are the caller's points, plus random or grid-generated ones that
 * the randomness setting may jitter. NTS builds the subdivision from the seeds, clips it to a box
 * around the bounds and intersects it with the area the outlines enclose. The result goes onto a
 * new layer of the active drawing, either as open lines or as shrunken closed cells with their
 * holes, optionally with the seeds as a point list.
 */
using CamBam.CAD;
using CamBam.Geom;
using CamBam.UI;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using NetTopologySuite.Triangulate;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Point = System.Drawing.Point;

namespace VoronoiBuilder {
	/// <summary>
	/// Edits the Params settings; OK fills the selected shapes with the pattern on a new layer.
	/// </summary>
	class VoronoiBuilderUIForm : Form {
		/// <summary>
		/// Each row binds a label to a Params field by name, and its spec picks the editor: a
		/// string array gives a drop-down over an int index, a decimal gives a three-place numeric
		/// box with that minimum over a double, and null gives a check box for a bool or otherwise
		/// a text box.
		/// </summary>
		static readonly (string label, string field, object spec)[] rows = {
			("Shape", "shapeIndex", Params.shapeTypes),
			("Detail", "detailIndex", Params.detailTypes),
			("Diagram", "diagramIndex", Params.diagramTypes),
			("Grid spacing", "gridSpacing", .001m),
			("Randomness", "randomness", 0m),
			("Apply to", "applyTo", new[] { "X and Y", "X", "Y" }),
			("Proportional", "applyProportional", null),
			("X scale", "xScale", .001m),
			("Thickness", "thickness", 0m),
			("Minimum size", "minSize", 0m),
			("Show points", "showPoints", null),
		};

		/// <summary>
		/// Pairs each editor with its field so that Ok can write the values back in row order.
		/// </summary>
		readonly List<(FieldInfo field, Control control)> controls = new List<(FieldInfo, Control)>();
		readonly List<Polyline> polylines;
		readonly List<Point3F> points;
		readonly double minX, minY, maxX, maxY;

		public VoronoiBuilderUIForm(List<Polyline> polylines, List<Point3F> points, double minX, double minY, double maxX, double maxY) {
			this.polylines = polylines;
			this.points = points;
			this.minX = minX;
			this.minY = minY;
			this.maxX = maxX;
			this.maxY = maxY;
			Text = "Voronoi Builder " + Params.Version;
			StartPosition = FormStartPosition.Manual;
			int y = 10;
			foreach (var row in rows) {
				FieldInfo field = typeof(Params).GetField(row.field);
				object value = field.GetValue(null);
				Control control;
				// The casts require each field's type to match its row, and a stored number below
				// the row's minimum or above 100000 makes NumericUpDown throw.
				if (row.spec is string[] items) {
					var list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
					list.Items.AddRange(items);
					list.SelectedIndex = (int)value;
					control = list;
				} else if (row.spec is decimal min)
					control = new NumericUpDown { DecimalPlaces = 3, Minimum = min, Maximum = 100000, Value = (decimal)(double)value };
				else if (value is bool check)
					control = new CheckBox { Checked = check };
				else
					control = new TextBox { Text = (string)value };
				control.SetBounds(120, y, 160, 20);
				Controls.Add(new Label { Text = row.label, Location = new Point(10, y + 3), AutoSize = true });
				Controls.Add(control);
				controls.Add((field, control));
				y += 26;
			}
			var ok = new Button { Text = "OK", Location = new Point(120, y) };
			var cancel = new Button { Text = "Cancel", Location = new Point(205, y), DialogResult = DialogResult.Cancel };
			ok.Click += Ok;
			Controls.AddRange(new[] { ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
			ClientSize = new Size(290, y + 35);
			// Remembers the window position on every close, whether by OK or by Cancel.
			FormClosed += (sender, e) => {
				Params.formXpos = DesktopLocation.X;
				Params.formYpos = DesktopLocation.Y;
			};
		}

		/// <summary>
		/// Params must hold the new values before Build reads them; if Build throws, DialogResult
		/// is never set and the form stays open.
		/// </summary>
		void Ok(object sender, EventArgs e) {
			foreach (var (field, control) in controls)
				field.SetValue(null, control is ComboBox list ? list.SelectedIndex : control is NumericUpDown number ? (double)number.Value : control is CheckBox check ? check.Checked : (object)control.Text);
			Build();
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Splits a collection into its non-empty members, while a single geometry yields just
		/// itself.
		/// </summary>
		static IEnumerable<Geometry> Parts(Geometry geometry) =>
			Enumerable.Range(0, geometry.NumGeometries).Select(geometry.GetGeometryN).Where(part => !part.IsEmpty);

		void Build() {
			double s = Params.gridSpacing, xScale = Params.xScale, width = maxX - minX, height = maxY - minY;
			var random = new Random();
			var seeds = points.Select(p => new Coordinate(p.X, p.Y)).ToList();
			// Random seeds come at one per s*s*xScale of box area, so a 100 by 100 box with s = 10
			// and xScale = 1 gets 100 seeds.
			if (Params.detailIndex == 0)
				for (int i = 0; i < width * height / (s * s * xScale); i++)
					seeds.Add(new Coordinate(minX + random.NextDouble() * width, minY + random.NextDouble() * height));
			else if (Params.detailIndex < 6) {
				double r3 = Math.Sqrt(3), octagon = s * (1 + Math.Sqrt(2));
				// Column pitch, row pitch, shift of odd rows, then the x, y offsets of the seeds at each grid node.
				double[] grid = new[] {
					new[] { s, s, 0, 0, 0 },
					new[] { s, s * r3 / 2, s / 2, 0, 0 },
					new[] { s * r3, s * 1.5, s * r3 / 2, 0, 0, 0, s * 2 },
					new[] { s, s, 0, 0, 0, s / 2, s / 2 },
					new[] { octagon, octagon, 0, octagon / 2, s / 2, octagon / 2, -s / 2, s / 2, octagon / 2, -s / 2, octagon / 2 },
				}[Params.detailIndex - 1];
				double move = Params.randomness * s / 2;
				// Rows and columns start below zero and run past the box, so shifted rows and
				// offset seeds still reach every edge; seeds outside 0..width and 0..height are
				// dropped below. With s = 20 on the square grid over a 100 box, x and y keep 0,
				// 20, ..., 100, which gives 36 seeds.
				for (int j = -2; (j - 2) * grid[1] <= height; j++)
					for (int i = -1; (i - 1) * grid[0] * xScale <= width; i++)
						for (int k = 3; k < grid.Length; k += 2) {
							// j & 1 is 1 for odd rows, negative ones included, so every other row
							// is shifted by grid[2], and xScale stretches only x.
							double x = (i * grid[0] + (j & 1) * grid[2] + grid[k]) * xScale, y = j * grid[1] + grid[k + 1];
							if (x < 0 || x > width || y < 0 || y > height)
								continue;
							// The jitter of up to ±move is added after the bounds test, so a seed
							// can end up slightly outside the box; proportional mode scales it
							// from nothing at minX or minY to full size at the far edge.
							if (Params.applyTo != 2)
								x += (random.NextDouble() * 2 - 1) * move * xScale * (Params.applyProportional ? x / width : 1);
							if (Params.applyTo != 1)
								y += (random.NextDouble() * 2 - 1) * move * (Params.applyProportional ? y / height : 1);
							seeds.Add(new Coordinate(minX + x, minY + y));
						}
			}

			var factory = new GeometryFactory();
			var clip = new Envelope(minX, maxX, minY, maxY);
			// Widening the clip box by s keeps its border, which the outer cell edges follow, off
			// the selection's own outline.
			clip.ExpandBy(s);
			var builder = new VoronoiDiagramBuilder { ClipEnvelope = clip };
			builder.SetSites(seeds);
			var subdivision = builder.GetSubdivision();
			Geometry clipBox = factory.ToGeometry(clip);
			// Not GetDiagram: on a regular grid a cell gets twin corners a rounding error apart and crosses itself,
			// so the corners are rounded before the cell is clipped.
			Geometry cells = Params.shapeIndex == 1 ? subdivision.GetTriangles(factory) : factory.BuildGeometry(subdivision.GetVoronoiCellPolygons(factory).Select(cell =>
				factory.CreatePolygon(cell.Coordinates.Select(c => new Coordinate(Math.Round(c.X, 6), Math.Round(c.Y, 6))).ToArray()).Intersection(clipBox)).ToList());
			// Symmetric difference turns an outline lying inside another into a hole and cancels
			// any area where outlines overlap; each outline is closed by repeating its first
			// point.
			Geometry area = factory.CreatePolygon();
			foreach (Polyline polyline in polylines)
				area = area.SymmetricDifference(factory.CreatePolygon(polyline.Points.Append(polyline.Points[0]).Select(p => new Coordinate(p.X, p.Y)).ToArray()));

			Layer layer = CamBamUI.MainUI.ActiveView.CADFile.CreateLayer(Params.layerName);
			// NTS rings repeat their first coordinate at the end, so closed polylines drop it and
			// let Closed join the ends.
			void Add(Geometry line, bool closed) {
				var polyline = new Polyline { Closed = closed };
				polyline.Points.AddRange(line.Coordinates.Take(line.NumPoints - (closed ? 1 : 0)).Select(c => new Point3F(c.X, c.Y, 0)));
				layer.Entities.Add(polyline);
			}
			if (Params.diagramIndex == 0) {
				// Union nodes the cell edges, so an edge shared by two cells is drawn once and
				// lines split where they cross; point parts of the intersection are skipped.
				foreach (Geometry line in Parts(factory.BuildGeometry(LinearComponentExtracter.GetLines(cells)).Union().Intersection(area)))
					if (line is LineString)
						Add(line, false);
			} else
				foreach (Geometry cell in Parts(cells))
					foreach (Geometry piece in Parts(cell.Buffer(-Params.thickness / 2).Intersection(area)))
						if (piece is Polygon polygon && polygon.EnvelopeInternal.Width >= Params.minSize && polygon.EnvelopeInternal.Height >= Params.minSize) {
							// Cells were shrunk by half the thickness, so neighbours end up
							// thickness apart; a piece narrower or lower than minSize is skipped,
							// as 10-wide edge cells are with minSize 15.
							Add(polygon.ExteriorRing, true);
							foreach (LineString hole in polygon.InteriorRings)
								Add(hole, true);
						}
			// The shown seeds include the generated and jittered ones as well as the caller's
			// points.
			if (Params.showPoints) {
				var seedList = new PointList();
				seedList.Points.AddRange(seeds.Select(c => new Point3F(c.X, c.Y, 0)));
				layer.Entities.Add(seedList);
			}
			CamBamUI.MainUI.ActiveView.RefreshView();
		}
	}
}
