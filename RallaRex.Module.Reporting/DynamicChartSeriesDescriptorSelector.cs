/*
 * Picks which of three preset Telerik chart series descriptors a chart uses, based on a bindable
 * ChartType that defaults to Line. The descriptors are plain properties set from outside.
 * SelectDescriptor reads ChartType on every call, so changing it switches the series style, and it
 * returns null if the matching descriptor was never set.
 */
using System;
using System.Windows;
using Telerik.Windows.Controls.ChartView;

namespace RallaRex.Module.Reporting
{
    public class DynamicChartSeriesDescriptorSelector : ChartSeriesDescriptorSelector
    {
        /// <summary>
        /// A dependency property, so ChartType can be data-bound or styled.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register(
                "ChartType",
                typeof(ChartTypeEnum),
                typeof(DynamicChartSeriesDescriptorSelector),
                new PropertyMetadata(ChartTypeEnum.Line));

        public ChartTypeEnum ChartType
        {
            get
            {
                return (ChartTypeEnum)GetValue(ChartTypeProperty);
            }

            set
            {
                SetValue(ChartTypeProperty, value);
            }
        }

        public ChartSeriesDescriptor AreaChartSeriesDescriptor { get; set; }

        public ChartSeriesDescriptor BarChartSeriesDescriptor { get; set; }

        public ChartSeriesDescriptor LineChartSeriesDescriptor { get; set; }

        public override ChartSeriesDescriptor SelectDescriptor(ChartSeriesProvider provider, object context)
        {
            switch (ChartType)
            {
                case ChartTypeEnum.Area:
                    return AreaChartSeriesDescriptor;
                case ChartTypeEnum.Bar:
                    return BarChartSeriesDescriptor;
                case ChartTypeEnum.Line:
                    return LineChartSeriesDescriptor;
                // Any ChartTypeEnum value other than Area, Bar or Line ends here, including an
                // out-of-range integer cast to the enum.
                default:
                    throw new ArgumentOutOfRangeException("ChartType");
			}
        }
    }
}
