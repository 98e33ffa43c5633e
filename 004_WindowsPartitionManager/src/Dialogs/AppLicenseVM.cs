/*
 * Holds localized subscription price strings for a license dialog and exposes them as bindable
 * properties, together with a discount countdown and the purchase, leave and minimize commands.
 * UpdatePricing copies one row of the in-memory price table into nine notifying properties that
 * the view binds to, falling back to the English row. StartCountdown drives a one-second
 * dispatcher timer that refreshes TimerSpanText and, on reaching zero, goes through
 * OnDiscountTimeout to CloseDiscountView. The parameterless constructor creates the commands, the
 * bool constructor chains to it, and each command forwards its parameter to a private handler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using TS.MvvmLight.Command;
using TsPartitionManager.Helpers;
using TsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Dialogs
{
    public partial class AppLicenseVM : PageVMBase
    {
        /// <summary>
        /// Price table keyed by the Language string. Every value is a preformatted display string,
        /// so nothing here does arithmetic on prices. The first entry is English, and it is both
        /// the fallback row in UpdatePricing and the row CloseDiscountView edits, so reordering the
        /// list changes both behaviours. Because this is an instance field, such an edit affects
        /// only this view model.
        /// </summary>
        private List<LicenseInfo> PricingList = new List<LicenseInfo>()
        {
            new LicenseInfo()
            {
                // Some rows carry layout inside their strings and pass through unchanged. The
                // Japanese discount strings join two parts with Environment.NewLine and wrap the
                // first part in ~~ markers. The Turkish strings use a bare \n instead. The view
                // has to render these as they are.
                TradeName = "Dratevan",
                Language = "English",
                WeekLicense = "$29.95/Week",
                DiscountWeekLicense = "$8.99/Week",
                MonthLicense = "$114.95/Month",
                DiscountMonthLicense = "$19.95/Month",
                YearLicense = "$199.95/Year",
                DiscountYearLicense = "$29.95/Year",
                LifetimeLicense = "$279.95/Lifetime",
                DiscountLifetimeLicense = "$29.95/Lifetime",
                Unit = "$"
            },
            new LicenseInfo()
            {
                TradeName = "Dratevan",
                Language = "French",
                WeekLicense = "34,95 €/Semaine",
                DiscountWeekLicense = "10,99 €/Semaine",
                MonthLicense = "134,95 €/Mois",
                DiscountMonthLicense = "23,95 €/Mois",
                YearLicense = "199,95 €/An",
                DiscountYearLicense = "39,95 €/An",
                LifetimeLicense = "329,95 €/À vie",
                DiscountLifetimeLicense = "39,95 €/À vie",
                Unit = "€"
            },
            new LicenseInfo()
            {
                TradeName = "Dratevan",
                Language = "German",
                WeekLicense = "34,95 €/Woche",
                DiscountWeekLicense = "10,99 €/Woche",
                MonthLicense = "134,95 €/Monat",
                DiscountMonthLicense = "23,95 €/Monat",
                YearLicense = "189,95 €/Jahr",
                DiscountYearLicense = "39,95 €/Jahr",
                LifetimeLicense = "329,95 €/Lebenslang",
                DiscountLifetimeLicense = "39,95 €/Lebenslang",
                Unit = "€"
            },
            new LicenseInfo()
            {
                TradeName = "Dratevan",
                Language = "Italian",
                WeekLicense = "32,95 €/Settimana",
                DiscountWeekLicense = "10,99 €/Settimana",
                MonthLicense = "134,95 €/Mese",
                DiscountMonthLicense = "23,95 €/Mese",
                YearLicense = "199,95 €/Anno",
                DiscountYearLicense = "39,95 €/Anno",
                LifetimeLicense = "329,95 €/Illimitato",
                DiscountLifetimeLicense = "39,95 €/Illimitato",
                Unit = "€"
            },
            new LicenseInfo()
            {
                TradeName = "Dratevan",
                Language = "Spanish",
                WeekLicense = "34,95 €/Semana",
                DiscountWeekLicense = "10,99 €/Semana",
                MonthLicense = "134,95 €/Mes",
                DiscountMonthLicense = "23,95 €/Mes",
                YearLicense = "199,95 €/Año",
                DiscountYearLicense = "39,95 €/Año",
                LifetimeLicense = "329,95 €/Ilimitado",
                DiscountLifetimeLicense = "39,95 €/Ilimitado",
                Unit = "€"
            },
            new LicenseInfo()
            {
                TradeName = "Dratevan",
                Language = "Japanese",
                WeekLicense = "￥168/週間",
                DiscountWeekLicense = "~~￥1,597/7日間~~ " + Environment.NewLine + " ￥798/週間",
                MonthLicense = "￥598/月間",
                DiscountMonthLicense = "~~￥3,039/1ヶ月~~ " + Environment.NewLine + " ￥1,519/1ヶ月間",
                YearLicense = "￥3,980/年間",
                DiscountYearLicense = "~~￥4,878/1年間~~ " + Environment.NewLine + " ￥2,238/年間",
                LifetimeLicense = "￥5,980/永久版",
                DiscountLifetimeLicense = "~~￥5,980/永久版~~ " + Environment.NewLine + " ￥2,998/永久版",
                Unit = "￥"
            },
            new LicenseInfo()
            {
                TradeName = "Dratevan",
                Language = "Portuguese",
                WeekLicense = "R$152.70/Semana",
                DiscountWeekLicense = "R$47.98/Semana",
                MonthLicense = "R$609.70/Mês",
                DiscountMonthLicense = "R$79.99/Mês",
                YearLicense = "R$959.90/Ano",
                DiscountYearLicense = "R$159.99/Ano",
                LifetimeLicense = "R$1,599.00/Vitalício",
                DiscountLifetimeLicense = "R$159.99/Vitalício",
                Unit = "R$"
            },
            new LicenseInfo()
            {
                TradeName = "Dratevan",
                Language = "Russian",
                WeekLicense = "179.00₽/неделя",
                DiscountWeekLicense = "59.00₽/неделя",
                MonthLicense = "529.00₽/месяц",
                DiscountMonthLicense = "79.00₽/месяц",
                YearLicense = "1,929.00₽/год",
                DiscountYearLicense = "159.00₽/год",
                LifetimeLicense = "2,529.00₽/пожизненная версия",
                DiscountLifetimeLicense = "159.00₽/пожизненная версия",
                Unit = "₽"
            },
            new LicenseInfo()
            {
                TradeName = "Dratevan",
                Language = "Ukrainian",
                WeekLicense = "$28.95/тиждень",
                DiscountWeekLicense = "$8.99/тиждень",
                MonthLicense = "$118.95/місяць",
                DiscountMonthLicense = "$16.95/місяць",
                YearLicense = "$159.95/рік",
                DiscountYearLicense = "$29.95/рік",
                LifetimeLicense = "$259.95/Пожизнено",
                DiscountLifetimeLicense = "$29.95/Пожизнено",
                Unit = "$"
            },
            new LicenseInfo()
            {
                TradeName = "Dratevan",
                Language = "Turkish",
                WeekLicense = "$29.95\nHafta",
                DiscountWeekLicense = "$8.99\nHafta",
                MonthLicense = "$114.95\nAy",
                DiscountMonthLicense = "$19.95\nAy",
                YearLicense = "$199.95\nYıl",
                DiscountYearLicense = "$29.95\nYıl",
                LifetimeLicense = "$279.95\nÖmür",
                DiscountLifetimeLicense = "$29.95\nÖmür",
                Unit = "$"
            },
            new LicenseInfo()
            {
                TradeName = "Dratevan",
                Language = "Vietnamese",
                WeekLicense = "26.95$/Mỗi Tuần",
                DiscountWeekLicense = "8.99$/Mỗi Tuần",
                MonthLicense = "114.95$/Mỗi Tháng",
                DiscountMonthLicense = "19.95$/Mỗi Tháng",
                YearLicense = "169.95$/Mỗi Năm",
                DiscountYearLicense = "29.95$/Mỗi Năm",
                LifetimeLicense = "259.95$/Trọn Đời",
                DiscountLifetimeLicense = "29.95$/Trọn Đời",
                Unit = "$"
            }
        };

        /// <summary>
        /// Starts true. Setting the value through the property notifies bindings, while writing
        /// this public field directly skips the notification.
        /// </summary>
        public bool _isShowDicountView = true;
        /// <summary>
        /// 显示折扣视图
        /// </summary>
        public bool IsShowDicountView
        {
            get
            {
                return this._isShowDicountView;
            }
            set
            {
                this._isShowDicountView = value;
                // Raises the change notification on every assignment, even when the value is
                // unchanged. The name string must match the property name exactly, or bindings
                // won't refresh; the other setters below follow the same pattern.
                RaisePropertyChanged("IsShowDicountView");
            }
        }

        /// <summary>
        /// Stays null until the first countdown tick. StartCountdown is the only writer in this
        /// code, and it always formats the value as two-digit hours, minutes and seconds, such as
        /// "00:04:59".
        /// </summary>
        private string _timerSpanText;
        /// <summary>
        /// 折扣时间
        /// </summary>
        public string TimerSpanText
        {
            get
            {
                return this._timerSpanText;
            }
            set
            {
                this._timerSpanText = value;
                RaisePropertyChanged("TimerSpanText");
            }
        }

        /// <summary>
        /// The price properties from here through Unit are filled as a set by UpdatePricing from
        /// one table row. Nothing else in this code assigns them.
        /// </summary>
        private string _weekLicense;
        /// <summary>
        /// 周费用
        /// </summary>
        public string WeekLicense
        {
            get
            {
                return this._weekLicense;
            }
            set
            {
                this._weekLicense = value;
                RaisePropertyChanged("WeekLicense");
            }
        }

        private string _discountWeekLicense;
        /// <summary>
        /// 折扣周费用
        /// </summary>
        public string DiscountWeekLicense
        {
            get
            {
                return this._discountWeekLicense;
            }
            set
            {
                this._discountWeekLicense = value;
                RaisePropertyChanged("DiscountWeekLicense");
            }
        }

        private string _monthLicense;
        /// <summary>
        /// 月费用
        /// </summary>
        public string MonthLicense
        {
            get
            {
                return this._monthLicense;
            }
            set
            {
                this._monthLicense = value;
                RaisePropertyChanged("MonthLicense");
            }
        }

        private string _discountMonthLicense;
        /// <summary>
        /// 折扣月费用
        /// </summary>
        public string DiscountMonthLicense
        {
            get
            {
                return this._discountMonthLicense;
            }
            set
            {
                this._discountMonthLicense = value;
                RaisePropertyChanged("DiscountMonthLicense");
            }
        }

        private string _yearLicense;
        /// <summary>
        /// 年费用
        /// </summary>
        public string YearLicense
        {
            get
            {
                return this._yearLicense;
            }
            set
            {
                this._yearLicense = value;
                RaisePropertyChanged("YearLicense");
            }
        }

        private string _discountYearLicense;
        /// <summary>
        /// 折扣年费用
        /// </summary>
        public string DiscountYearLicense
        {
            get
            {
                return this._discountYearLicense;
            }
            set
            {
                this._discountYearLicense = value;
                RaisePropertyChanged("DiscountYearLicense");
            }
        }

        private string _lifetimeLicense;
        /// <summary>
        /// 终身费用
        /// </summary>
        public string LifetimeLicense
        {
            get
            {
                return this._lifetimeLicense;
            }
            set
            {
                this._lifetimeLicense = value;
                RaisePropertyChanged("LifetimeLicense");
            }
        }

        private string _discountLifetimeLicense;
        /// <summary>
        /// 折扣一生价格
        /// </summary>
        public string DiscountLifetimeLicense
        {
            get
            {
                return this._discountLifetimeLicense;
            }
            set
            {
                this._discountLifetimeLicense = value;
                RaisePropertyChanged("DiscountLifetimeLicense");
            }
        }

        /// <summary>
        /// Currency symbol of the selected row. For example, it is "€" for the French, German,
        /// Italian and Spanish rows and "$" for the English, Ukrainian, Turkish and Vietnamese
        /// rows.
        /// </summary>
        private string _unit;
        /// <summary>
        /// 本地化语言的单位
        /// </summary>
        public string Unit
        {
            get
            {
                return this._unit;
            }
            set
            {
                this._unit = value;
                RaisePropertyChanged("Unit");
            }
        }

        /// <summary>
        /// Defaults to true, so a view model built with new AppLicenseVM() shows the weekly plan.
        /// The bool constructor replaces it with its argument, which itself defaults to false.
        /// </summary>
        public bool _isShowWeekView = true;
        /// <summary>
        /// 是否显示周会员信息
        /// </summary>
        public bool IsShowWeekView
        {
            get
            {
                return this._isShowWeekView;
            }
            set
            {
                this._isShowWeekView = value;
                RaisePropertyChanged("IsShowWeekView");
            }
        }

        public bool _isSEOAndMX = false;

        /// <summary>
        /// 购买周会员
        /// </summary>
        public DelegateCommand<object> ExcuteBuyWeek { get; }

        /// <summary>
        /// 购买月会员
        /// </summary>
        public DelegateCommand<object> ExcuteBuyMonth { get; }

        /// <summary>
        /// 购买年会员
        /// </summary>
        public DelegateCommand<object> ExcuteBuyYear { get; }

        /// <summary>
        /// 购买终身
        /// </summary>
        public DelegateCommand<object> ExcuteBuyLifetime { get; }

        /// <summary>
        /// 离开
        /// </summary>
        public DelegateCommand<object> ExcuteLeaveCommand { get; }

        /// <summary>
        /// 缩小
        /// </summary>
        public DelegateCommand<object> ExcuteMinimizeCommand { get; }

        /// <summary>
        /// 打开协议链接
        /// </summary>
        private void OpenAgreementLink(object e, bool isMonth = false)
        {
            // Picks one of two agreement URLs from ProductHelper.ProductInfo. UseShellExecute =
            // true makes the system open the URL with its default handler. Where UseShellExecute
            // defaults to false, as on .NET Core and later, Process.Start would instead try to run
            // the URL as an executable and throw.
            if (isMonth)
                Process.Start(new ProcessStartInfo(ProductHelper.ProductInfo.MonthAgreementLink) { UseShellExecute = true });
            else
                Process.Start(new ProcessStartInfo(ProductHelper.ProductInfo.WeekAgreementLink) { UseShellExecute = true });
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public AppLicenseVM()
        {
            // Each command wraps a private handler that receives the command parameter from the
            // view. These are get-only properties, so they can only be assigned in a constructor,
            // and the bool constructor relies on this() to create them.
            ExcuteBuyWeek = new DelegateCommand<object>(OnBuyWeek);
            ExcuteBuyMonth = new DelegateCommand<object>(OnBuyMonth);
            ExcuteBuyYear = new DelegateCommand<object>(OnBuyYear);
            ExcuteBuyLifetime = new DelegateCommand<object>(OnBuyLifetime);
            ExcuteLeaveCommand = new DelegateCommand<object>(OnLeave);
            ExcuteMinimizeCommand = new DelegateCommand<object>(OnMinimize);
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="isShowWeek">是否显示周功能</param>
        public AppLicenseVM(bool isShowWeek = false) : this()
        {
            // Runs after this() has built the commands. Assigning through the property raises the
            // change notification rather than writing the field silently.
            this.IsShowWeekView = isShowWeek;
        }
        /// <summary>
        /// 关闭折扣view
        /// </summary>
        private void CloseDiscountView(bool applyDiscount = false)
        {
            // Writes into the price table, not into the bound WeekLicense property. The English
            // row's weekly price becomes its discounted string, so the change only shows after a
            // later UpdatePricing picks that row, for example UpdatePricing("English") or any
            // unmatched language. The edit lasts for the lifetime of this instance.
            if (applyDiscount)
                PricingList[0].WeekLicense = PricingList[0].DiscountWeekLicense;
            this.IsShowDicountView = true;
            // In the turbo variant the dialog also minimizes by running its own minimize command
            // with a null parameter, which reaches Minimize(null) through OnMinimize.
            if (CommonVersion.IsTurbo)
                ExcuteMinimizeCommand.Execute(default(object));
        }
        /// <summary>
        /// 更新时间视图
        /// </summary>
        private void StartCountdown(DateTime endTime)
        {
            // The remaining span is computed once from the wall clock and then decremented by one
            // second per tick rather than recomputed. The display therefore follows the tick
            // count, not the clock. An endTime at or before now leaves ts at zero.
            var dt = DateTime.Now;
            var ts = TimeSpan.Zero;
            if (endTime > dt)
            {
                ts = endTime - dt;
            }
            // DispatcherTimer raises Tick on the dispatcher of the thread that creates it. When
            // StartCountdown is called on the UI thread, the property setters in the handler
            // therefore run there too.
            var timer = new DispatcherTimer()
            {
                Interval = TimeSpan.FromSeconds(1)
            };
            timer.Tick += delegate (object sender, EventArgs args)
            {
                // Trace with endTime 2.5 s ahead. Tick 1 leaves 1.5 s and shows 00:00:01. Tick 2
                // leaves 0.5 s and shows 00:00:00. Tick 3 finds less than one second, stops the
                // timer and fires the timeout. With an endTime in the past, the first tick goes
                // straight to the else branch, and TimerSpanText is never set.
                if (ts.TotalSeconds >= 1)
                {
                    ts = ts.Add(TimeSpan.FromSeconds(-1));
                    // Each field is padded to two digits, so 1 h 5 min 9 s shows as 01:05:09.
                    TimerSpanText = $"{ts.Hours:00}:{ts.Minutes:00}:{ts.Seconds:00}";
                }
                else
                {
                    // Stopping before the callback means the timeout handler runs only once for
                    // this timer. The handler can stop its own timer because the delegate captures
                    // the local timer variable.
                    timer.Stop();
                    this.OnDiscountTimeout();
                }
            };
            timer.Start();
        }
        /// <summary>
        /// 折扣时间结束
        /// </summary>
        private void OnDiscountTimeout()
        {
            // Closes without applying the discount, so the price table is left unchanged.
            CloseDiscountView();
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        private void UpdatePricing(string language = "Null")
        {
            // Matches Language by exact, case-sensitive string comparison, so "english" or "en"
            // finds no row. The default "Null" names no row and so always lands on the English
            // row.
            var lang = PricingList.FirstOrDefault(info => info.Language == language);

            // The fallback depends on an English row existing. With PricingList as initialized it
            // does, so lang is non-null below.
            if (lang == null)
                lang = PricingList.FirstOrDefault(info => info.Language == "English");

            // Each assignment raises its own change notification, so the view receives nine
            // separate updates rather than one.
            WeekLicense = lang.WeekLicense;
            DiscountWeekLicense = lang.DiscountWeekLicense;
            MonthLicense = lang.MonthLicense;
            DiscountMonthLicense = lang.DiscountMonthLicense;
            YearLicense = lang.YearLicense;
            DiscountYearLicense = lang.DiscountYearLicense;
            LifetimeLicense = lang.LifetimeLicense;
            DiscountLifetimeLicense = lang.DiscountLifetimeLicense;
            Unit = lang.Unit;
        }
        /// <summary>
        /// 点击周会员
        /// </summary>
        private void OnBuyWeek(object e)
        {
            OpenAgreementLink(e, isMonth: true);
        }
        /// <summary>
        /// 点击月会员
        /// </summary>
        private void OnBuyMonth(object e)
        {
            // The month, year, lifetime, leave and minimize handlers each pass the command
            // parameter unchanged to a same-named method without the On prefix. When
            // CloseDiscountView runs the minimize command, the parameter arriving here is null.
            BuyMonth(e);
        }
        /// <summary>
        /// 点击年会员
        /// </summary>
        private void OnBuyYear(object e)
        {
            BuyYear(e);
        }
        /// <summary>
        /// 点击一生会员
        /// </summary>
        private void OnBuyLifetime(object e)
        {
            BuyLifetime(e);
        }
        /// <summary>
        /// 点击离开按钮
        /// </summary>
        private void OnLeave(object e)
        {
            Leave(e);
        }
        /// <summary>
        /// 点击最小化按钮
        /// </summary>
        private void OnMinimize(object e)
        {
            Minimize(e);
        }
    }
}
