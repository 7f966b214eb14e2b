/*
 * Holds process-wide static settings, including form position, spacing, scale, units and
 * image-output options. Each option list is a string array paired with an integer index into it.
 * Every field is a mutable static, so all readers share one copy.
 */
using CamBam;
using CamBam.CAD;
using CamBam.Geom;
using CamBam.UI;
using System;
using Voronoi2;

namespace VoronoiBuilder {
	class Params {
		public static string Version = "1.0.7";

		public static int formXpos = 100;
		public static int formYpos = 100;

		public static string[] shapeTypes = {"Voronoi", "Delaunay"};
		/// <summary>
		/// Index into shapeTypes, so valid values are 0 or 1.
		/// </summary>
		public static int shapeIndex = 0;

		public static string[] detailTypes = { 
			"Random",
			"Square Grid",
			"Triangular Grid",
			"Hexagonal Grid",
			"Diamond Grid",
			"Octagonal Grid",
			"Manual" };
		/// <summary>
		/// Index into detailTypes, so valid values run from 0 to 6.
		/// </summary>
		public static int detailIndex = 0;

		public static string[] diagramTypes = { "Thin", "Thick" };
		/// <summary>
		/// Index into diagramTypes, so valid values are 0 or 1.
		/// </summary>
		public static int diagramIndex = 0;



		public static double gridSpacing = 20;
		public static double randomness = .7;
		public static int applyTo = 0;

		public static bool applyProportional = false; //randomize or scale voronoi lines in X and/or Y

		public static double thickness = 1.0;//thickness of borders on diagram
		public static double minSize = 0.0; //minimum dimension of a V-cell

		public static double xScale = 1.0; //multiplier on x-axis scale
		public static bool showPoints = false;

		public static double scaleValue = 1000;

		public static string layerName = "Voronoi Layer ";

		public static double maxArcError = 0.01;
		public static double posError = 0.01;

		public static int currentUnits = 0;
		/// <summary>
		/// Holds five factors, so any index into this array must lie from 0 to 4.
		/// </summary>
		public static double[] unitConvert = { 1.0, 25.4, 10.0, 1000.0, 0.0254 };

		public static bool createImage = false;
		public static string[] imageForm = { "Linear", "Quadratic", "Cushion (Quad)", "Cushion (Sinus)" };
		/// <summary>
		/// Index into imageForm, so valid values run from 0 to 3.
		/// </summary>
		public static int imageType = 0;
		public static string imageFileName = "";
		public static double pixelSize = 0.5;
		public static bool embossed = true;
		public static double cushionScale = 1.0; //multiplier for imageZ value
	}
}
