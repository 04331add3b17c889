/*
 * Builds numbered motion lines in G-code style, G00 for rapid moves and G01 for linear moves, over
 * the X, U and Y axes, with an optional F word. Each method formats one line and appends it to the
 * caller's builder. The caller owns the builder and the block number. No method advances lineNo,
 * so the caller must increment it between calls to keep the N words in sequence.
 */
using System.Globalization;
using System.Text;

namespace netG
{
    public static class NcCode
    {
        public static void RapidMoveXU(double x, double u, int lineNo, ref StringBuilder builder)
        {
            // F4 rounds and pads to four decimals, so 12.34567 becomes 12.3457 and 5 becomes
            // 5.0000. The decimal separator is always a period because the invariant culture is
            // passed as format provider.
            string line = string.Format(CultureInfo.InvariantCulture, "N{0} G00 X{1:F4} U{2:F4}", lineNo, x, u);
            // AppendLine ends each line with Environment.NewLine, so the output has CRLF endings
            // on Windows and LF elsewhere.
            builder.AppendLine(line);
        }

        /// <summary>
        /// The single-axis variants leave the other axis word out entirely instead of writing it as
        /// zero.
        /// </summary>
        public static void RapidMoveX(double x, int lineNo, ref StringBuilder builder)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "N{0} G00 X{1:F4}", lineNo, x);
            builder.AppendLine(line);
        }

        public static void RapidMoveU(double u, int lineNo, ref StringBuilder builder)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "N{0} G00 U{1:F4}", lineNo, u);
            builder.AppendLine(line);
        }

        public static void LinearMoveXU(double x, double u, int lineNo, ref StringBuilder builder)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1:F4} U{2:F4}", lineNo, x, u);
            builder.AppendLine(line);
        }

        /// <summary>
        /// The feed value is formatted with F4 like the coordinates, so a speed of 250 prints as
        /// F250.0000.
        /// </summary>
        public static void LinearMoveXUFeed(double x, double u, double speed, int lineNo, ref StringBuilder builder)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1:F4} U{2:F4} F{3:F4}", lineNo, x, u, speed);
            builder.AppendLine(line);
        }

        public static void LinearMoveXFeed(double x, double speed, int lineNo, ref StringBuilder builder)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1:F4} F{2:F4}", lineNo, x, speed);
            builder.AppendLine(line);
        }

        public static void LinearMoveX(double x, int lineNo, ref StringBuilder builder)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1:F4}", lineNo, x);
            builder.AppendLine(line);
        }

        /// <summary>
        /// The Y axis has only linear moves here, with or without feed, and no rapid variant.
        /// </summary>
        public static void LinearMoveY(double y, int lineNo, ref StringBuilder builder)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "N{0} G01 Y{1:F4}", lineNo, y);
            builder.AppendLine(line);
        }

        public static void LinearMoveYFeed(double y, double speed, int lineNo, ref StringBuilder builder)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "N{0} G01 Y{1:F4} F{2:F4}", lineNo, y, speed);
            builder.AppendLine(line);
        }

        /// <summary>
        /// Inputs are not range-checked, so with the invariant culture a NaN coordinate prints as
        /// UNaN.
        /// </summary>
        public static void LinearMoveU(double u, int lineNo, ref StringBuilder builder)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "N{0} G01 U{1:F4}", lineNo, u);
            builder.AppendLine(line);
        }
    }
}
