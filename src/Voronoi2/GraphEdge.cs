/*
 * Holds one edge as two endpoint coordinates plus two integer site numbers.
 */
namespace Voronoi2 {
	using System.Windows.Forms;
	using CamBam.Geom;

	public class GraphEdge{
		public double x1;
		public double y1;
		public double x2;
		public double y2;
		public int site1;
		public int site2;
		public GraphEdge(){}
	}
}
