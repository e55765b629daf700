/*
 * Keeps one comparable value inside two nested ranges: Min and Max are the absolute limits, and
 * LBound and UBound are operating limits clamped into Min..Max. Setting Value clamps it into
 * LBound..UBound. The constructors set Max and Min first, then ResetBound, then Value, because
 * each setter clamps against fields the step before fills.
 */
using System;
using System.Linq;

namespace StructLibrary
{
    /// <summary>
    /// 保證數據合法
    /// 此庫把最大值與最小值的極限與操作極限分開，這樣可以保證
    /// 可操作的數據區域始終可以比最大值與最小值小
    /// 使界面上的數據表達與底層分開，保證在界面設計上會更方便
    /// </summary>
    /// <typeparam name="T">圓訂的類型，都有比較方法</typeparam>
    public class CObject<T> where T : IComparable
    {
        /// <summary>
        /// 最大值
        /// </summary>
        private T _max;
        /// <summary>
        /// 最小值
        /// </summary>
        private T _min;
        /// <summary>
        /// 當前最小操作限制
        /// </summary>
        private T _lBound;
        /// <summary>
        /// 當前最大操作限制
        /// </summary>
        private T _uBound;
        /// <summary>
        /// 當前的值
        /// </summary>
        private T _val;
        /// <summary>
        /// 最大值
        /// </summary>
        public T Max
        {
            get
            {
                return _max;
            }
            // Changing Max or Min later does not re-clamp the bounds or Value; call ResetBound and
            // reassign Value to apply a new range.
            set
            {
                _max = value;
            }
        }
        /// <summary>
        /// 最小值
        /// </summary>
        public T Min
        {
            get
            {
                return _min;
            }
            set
            {
                _min = value;
            }
        }
        /// <summary>
        /// 獲取或者設置當前值
        /// </summary>
        public T Value
        {
            get
            {
                return _val;
            }
            set
            {
                // Example with LBound -20 and UBound 20: setting 25 stores 20 and setting -30
                // stores -20.
                T v = value.CompareTo(this._lBound) < 0 ? this._lBound : value;
                v = v.CompareTo(this._uBound) > 0 ? this._uBound : v;
                _val = v;
            }
        }

        public bool Enabled
        {
            // True only when Value equals Max; the setter writes Max or Min straight into the
            // field, bypassing the operating bounds.
            get
            {
                return this.Value.CompareTo(this.Max) == 0;
            }
            set
            {
                _val = value ? this.Max : this.Min;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="max">最大值</param>
        /// <param name="min">最小值</param>
        /// <param name="val">初始值</param>
        public CObject(T max, T min, T val)
        {
            this.Max = max;
            this.Min = min;
            ResetBound();
            this.Value = val;
        }
        public CObject(T max, T min)
        {
            this.Max = max;
            this.Min = min;
            ResetBound();
            // Without an initial value the object starts at Min, e.g. a -20..20 gain starts at
            // -20.
            this.Value = min;
        }
        /// <summary>
        /// 恢復最大最小值為默認值
        /// </summary>
        public void ResetBound()
        {
            this.UBound = this.Max;
            this.LBound = this.Min;
        }
        /// <summary>
        /// 設置或者獲取最小操作限制
        /// </summary>
        public T LBound
        {
            get
            {
                return _lBound;
            }
            set
            {
                // Example with Min 20 and Max 5000: assigning 0 stores 20 and assigning 9000
                // stores 5000.
                T v = value.CompareTo(this.Min) < 0 ? this.Min : value;
                v = v.CompareTo(this.Max) > 0 ? this.Max : v;
                _lBound = v;
            }
        }
        /// <summary>
        /// 設置或獲取最大的操作限制
        /// </summary>
        public T UBound
        {
            get
            {
                return _uBound;
            }
            set
            {
                T v = value.CompareTo(this.Min) < 0 ? this.Min : value;
                v = v.CompareTo(this.Max) > 0 ? this.Max : v;
                _uBound = v;
            }
        }
        /// <summary>
        /// 當前對象拷貝到目標對象
        /// </summary>
        /// <param name="to"></param>
        public void CopyTo(CObject<T> to)
        {
            // Only Value is copied, through the target's setter, so it is clamped to the target's
            // operating bounds and the target's limits stay as they are.
            to.Value = this.Value;
        }
        /// <summary>
        /// 返回描述信息
        /// </summary>
        /// <returns></returns>
        public string ToHumanString()
        {
            return string.Format("最大值={0},最小值={1},最大操作限={2},最小操作限={3},当前值={4}",Max,Min,UBound,LBound,Value);
        }
        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
