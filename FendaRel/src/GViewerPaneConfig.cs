/*
 * Holds the display settings for one viewer pane: time window, vertical range, axis modes, grid
 * and label spacing, pixel size, scale factors, channel identity, sample rate and a colour map.
 * Almost every member is a plain get/set pass-through to a private field, with no range checks or
 * checks between fields, so a caller can store MinValue above MaxValue or a zero sample rate. The
 * constructor sets the defaults, and fields it does not set keep the language default of zero or
 * false. Disposal uses the standard pattern, in which Dispose() calls Dispose(true) and that calls
 * the private dispose() hook.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Contexts;

namespace FendaRel
{
    [Synchronization]
    public class GViewerPaneConfig : IDisposable
    {
        // 时间窗口宽度（单位：秒）
        private int _timeOnScreenInSeconds;

        // 全局画笔颜色值
        private int _penColorValue;

        // 垂直坐标最小取值
        private int _minValue;

        // 垂直坐标最大取值
        private int _maxValue;

        // 是否启用对数刻度显示
        private bool _enableLogDisplay;

        // 是否启用半对数坐标轴
        private bool _enableSemiLogAxis;

        // X轴网格线间隔秒数
        private uint _gridLineIntervalXSeconds;

        // X轴标签间隔秒数
        private uint _labelIntervalXSeconds;

        // 水平网格线对应的Y轴取值
        private List<float> _gridLineYValues;

        // Y轴标签要显示的具体数值列表
        private List<float> _labelYValues;

        // 绘图区域宽度（像素）
        private uint _drawWidthInPixels;

        // 绘图区域高度（像素）
        private uint _drawHeightInPixels;

        // 垂直方向缩放倍数
        private float _yAxisScaleFactor;

        // 当前通道名称
        private string _channelName;

        // 当前通道描述信息
        private string _channelDescription;

        // 当前通道编号
        private int _channelNumber;

        // 是否启用数字显示功能
        private bool _enableDigitalReadout;

        // 数据采样率（每秒采集样本数量）
        private double _sampleRateHz;

        // 输出时的绘制宽度
        private uint _outputPeriodLength;

        // 着色块所在的通道号
        private int _colorationBlockChannel;

        // 最大百分位对应的通道编号
        private int _maximumPercentileChannelNumber;

        // 最小百分位对应的通道编号
        private int _minimumPercentileChannelNumber;

        // 颜色映射
        public List<pair<int, GColor>> Colors;

        // 当前X轴缩放倍数（水平方向缩放）
        private float _xAxisScaleFactor;

        public GViewerPaneConfig()
        {
            // Colors starts as an empty list, so GetColorMap returns a non-null list until
            // SetColorMap or a direct assignment to the public field stores null.
            Colors = new List<pair<int, GColor>>();
            // OutputDrawWidth starts at 1, while Width, Height, GridXSeconds and LabelXSeconds are
            // not set here and start at 0.
            _outputPeriodLength = 1;
            _penColorValue = 0;
            _enableLogDisplay = false;
            // Semi-log axis defaults to on while full logarithmic display defaults to off.
            _enableSemiLogAxis = true;
            _minValue = 0;
            // Together with the line above, the default vertical range is 0 to 100.
            _maxValue = 100;
            _timeOnScreenInSeconds = 5;
            _xAxisScaleFactor = 1.0f;
            _yAxisScaleFactor = 1.0f;
            _sampleRateHz = 1;
            // These three channel references start at -1, unlike _channelNumber, which keeps its
            // default of 0, so an unset reference can be told apart from channel 0.
            _colorationBlockChannel = -1;
            _minimumPercentileChannelNumber = -1;
            _maximumPercentileChannelNumber = -1;
            // Both value lists start empty rather than null, so a caller can enumerate them
            // straight after construction.
            _labelYValues = new List<float>();
            _gridLineYValues = new List<float>();
            _channelName = "name";
            _channelDescription = "desc";
        }

        // 释放资源
        private void dispose()
        {
        }

        // 获取颜色映射表
        public virtual List<pair<int, GColor>> GetColorMap()
        {
            // Returns the stored list itself, not a copy, so any change the caller makes to it
            // changes this pane's colour map.
            return Colors;
        }

        // 获取屏幕显示时间长度
        public int TimeOnScreen
        {
            get => _timeOnScreenInSeconds;
            set => _timeOnScreenInSeconds = value;
        }

        // 设置颜色映射表
        public virtual void SetColorMap(List<pair<int, GColor>> colorMap)
        {
            // Stores the caller's list reference without copying or a null check, so later changes
            // to that list by the caller show up here.
            Colors = colorMap;
        }

        // 全局画笔颜色值
        public int PenColorValue
        {
            get => _penColorValue;
            set => _penColorValue = value;
        }

        // 垂直坐标最小取值
        public int MinValue
        {
            get => _minValue;
            set => _minValue = value;
        }

        // 垂直坐标最大取值
        public int MaxValue
        {
            get => _maxValue;
            set => _maxValue = value;
        }

        // 是否启用对数刻度显示
        public bool LogarithmicDisplay
        {
            // MarshalAs U1 makes this bool cross interop boundaries as a single byte, and the same
            // applies to the other bool properties below.
            [return: MarshalAs(UnmanagedType.U1)]
            get => _enableLogDisplay;
            [param: MarshalAs(UnmanagedType.U1)]
            set => _enableLogDisplay = value;
        }

        // 是否启用半对数坐标轴
        public bool SemiLogarithmic
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get => _enableSemiLogAxis;
            [param: MarshalAs(UnmanagedType.U1)]
            set => _enableSemiLogAxis = value;
        }

        // X轴网格线间隔秒数
        public uint GridXSeconds
        {
            get => _gridLineIntervalXSeconds;
            set => _gridLineIntervalXSeconds = value;
        }

        // X轴标签间隔秒数
        public uint LabelXSeconds
        {
            get => _labelIntervalXSeconds;
            set => _labelIntervalXSeconds = value;
        }

        // 水平网格线对应的Y轴取值
        public List<float> GridYValues
        {
            // The setter stores whatever reference it is given, including null, and replaces the
            // empty list from the constructor.
            get => _gridLineYValues;
            set => _gridLineYValues = value;
        }

        // Y轴标签要显示的具体数值列表
        public List<float> LabelYValues
        {
            get => _labelYValues;
            set => _labelYValues = value;
        }

        // 绘图区域宽度（像素）
        public uint Width
        {
            get => _drawWidthInPixels;
            set => _drawWidthInPixels = value;
        }

        // 绘图区域高度（像素）
        public uint Height
        {
            get => _drawHeightInPixels;
            set => _drawHeightInPixels = value;
        }

        // 垂直方向缩放倍数
        public float ScaleY
        {
            get => _yAxisScaleFactor;
            set => _yAxisScaleFactor = value;
        }

        // 当前通道名称
        public string ChannelName
        {
            get => _channelName;
            set => _channelName = value;
        }

        // 当前通道描述信息
        public string ChannelDesc
        {
            get => _channelDescription;
            set => _channelDescription = value;
        }

        // 当前通道编号
        public int ChannelNumber
        {
            get => _channelNumber;
            set => _channelNumber = value;
        }

        // 是否启用数字显示功能
        public bool EnableDigitalDisplay
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get => _enableDigitalReadout;
            [param: MarshalAs(UnmanagedType.U1)]
            set => _enableDigitalReadout = value;
        }

        // 数据采样率（每秒采集样本数量）
        public double SamplesPerSecond
        {
            get => _sampleRateHz;
            set => _sampleRateHz = value;
        }

        // 输出时的绘制宽度
        public uint OutputDrawWidth
        {
            // OutputDrawWidth reads and writes the field named _outputPeriodLength, and the
            // property name and field name differ.
            get => _outputPeriodLength;
            set => _outputPeriodLength = value;
        }

        // 着色块所在的通道号
        public int ColorationBlockChannel
        {
            get => _colorationBlockChannel;
            set => _colorationBlockChannel = value;
        }

        // 最大百分位对应的通道编号
        public int MaximumPercentileChannelNumber
        {
            get => _maximumPercentileChannelNumber;
            set => _maximumPercentileChannelNumber = value;
        }

        // 最小百分位对应的通道编号
        public int MinimumPercentileChannelNumber
        {
            get => _minimumPercentileChannelNumber;
            set => _minimumPercentileChannelNumber = value;
        }

        // 获取当前X轴缩放倍数
        public float getCurrentScaleX()
        {
            // getCurrentScaleX, setCurrentScaleX and the protected ScaleX property all use the
            // same _xAxisScaleFactor field, so a value written through one of them is read back by
            // the others.
            var currentScale = _xAxisScaleFactor;
            return currentScale;
        }

        // 设置当前X轴缩放倍数
        public void setCurrentScaleX(float scale)
        {
            _xAxisScaleFactor = scale;
        }

        // 内部属性访问X轴缩放倍数
        protected float ScaleX
        {
            get => _xAxisScaleFactor;
            set => _xAxisScaleFactor = value;
        }

        /// <summary>
        /// Virtual so a derived class can add its own cleanup. When disposing is false, as on a
        /// finalizer path, this class does nothing.
        /// </summary>
        protected virtual void Dispose(
            [MarshalAs(UnmanagedType.U1)]
            bool disposing)
        {
            if (disposing) // 只处理托管资源
                dispose();
        }

        // 实现IDisposable接口
        public void Dispose()
        {
            // Runs the managed cleanup first and then tells the runtime to skip finalization of
            // this object. No flag records that the object was disposed, so a second call runs the
            // same steps again.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
