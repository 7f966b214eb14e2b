/*
 * Declares an internal two-value enumeration marking an edge as left or right.
 */
namespace ClipperLib
{
  internal enum EdgeSide { esLeft, esRight };
}
