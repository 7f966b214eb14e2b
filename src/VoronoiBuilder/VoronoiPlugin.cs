/*
 * Adds a "Voronoi Builder" item to the CamBam plugins menu and opens a modal builder form when it
 * is clicked. The click handler reads the drawing units into the shared static Params, then
 * derives the arc tolerance posError from them. It uses that tolerance to turn selected polylines,
 * region outlines and holes, and circles into arc-free polylines, and collects the points of any
 * point lists. These lists go to the form together with the selection's XY bounding box, but only
 * if at least one polyline, region or circle was selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using CamBam.CAD;
using CamBam.Geom;
using CamBam.UI;
using CamBam.Util;
using Region = CamBam.CAD.Region;

namespace VoronoiBuilder
{
    public class VoronoiPlugin
    {
        /// <summary>
        /// Runs when the plugin loads. The handler is static, so the menu item needs no plugin
        /// instance.
        /// </summary>
        public static void InitPlugin(CamBamUI ui)
        {
            ToolStripMenuItem mnuVoronoi = new ToolStripMenuItem();
            mnuVoronoi.Text = "Voronoi Builder";
            mnuVoronoi.Click += new EventHandler(VoronoiPlugin_Click);
            ui.Menus.mnuPlugins.DropDownItems.Add(mnuVoronoi);
        }

        public static void VoronoiPlugin_Click(object source, EventArgs ev)
        {
            VoronoiBuilderUIForm VBform;
            ICADView objView = CamBamUI.MainUI.ActiveView;
            object[] sel = objView.SelectedEntities;
            List<Polyline> polylines = new List<Polyline>();
            List<Point3F> points = new List<Point3F>();
            bool havePolygon = false;

            // Both Params values must be set before the loop, because every RemoveArcs call below
            // reads posError.
            Params.currentUnits = (int)CamBamUI.MainUI.ActiveView.CADFile.DrawingUnits;
            Params.posError = Params.maxArcError / Params.unitConvert[Params.currentUnits];

            // Selected entities of any other type are skipped. A PointList only adds points and
            // never sets havePolygon, so points alone do not open the form.
            foreach (object o in sel)
            {
                if (o is Polyline)
                {
                    Polyline pl = (Polyline)o;
                    polylines.Add(pl.RemoveArcs(Params.posError));
                    havePolygon = true;
                }
                else if (o is Region)
                {
                    Polyline aPoly = ((Region)o).OuterCurve;
                    polylines.Add(aPoly.RemoveArcs(Params.posError));
                    // Hole curves are appended after the outer curve into the same flat list, so
                    // the form gets no marker telling holes apart from outlines.
                    Polyline[] plArray = ((Region)o).HoleCurves;
                    foreach (Polyline pl in plArray)
                    {
                        polylines.Add(pl.RemoveArcs(Params.posError));
                    }
                    havePolygon = true;
                }
                else if (o is Circle)
                {
                    Polyline aPoly = ((Circle)o).ToPolyline();
                    polylines.Add(aPoly.RemoveArcs(Params.posError));
                    havePolygon = true;
                }
                else if (o is PointList)
                {
                    Point3FArray pA = ((PointList)o).Points;
                    foreach (Point3F p in pA)
                    {
                        points.Add(p);
                    }
                }
            }
            if (havePolygon)
            {
                if (objView.Selection.Count == 0)
                {
                    MessageBox.Show(TextTranslation.Translate("No items selected"));
                    return;
                }

                ShapeList sl = new ShapeList();
                // ShapeList is built from the whole view selection, so the extrema include point
                // lists too, not only the converted polylines.
                sl.AddSelectedEntities(objView);

                Point3F min = new Point3F(0.0, 0.0, 0.0);
                Point3F max = new Point3F(0.0, 0.0, 0.0);

                // min and max start at zero and are overwritten through ref.
                sl.GetExtrema(ref min, ref max);

                VBform = new VoronoiBuilderUIForm(polylines, points, min.X, min.Y, max.X, max.Y);
                VBform.DesktopLocation = new Point(Params.formXpos, Params.formYpos);
                // ShowDialog blocks until the form closes, and only then is it disposed.
                VBform.ShowDialog();
                VBform.Dispose();
            }
            else
                MessageBox.Show(TextTranslation.Translate("You must select at least one closed shape."));
        }
    }
}
