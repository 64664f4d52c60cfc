/*
 * Turns an unsigned count of seconds since midnight at the start of 2000 into a calendar date and
 * time. Both public getters fill a TimeDate through ConvertSeconds32ToTimeDateStruct and then add
 * 2000 to its year offset to build a DateTime; one keeps the clock time and the other drops it.
 * The conversion splits the count into whole days and leftover seconds. It places the day in a
 * repeating 1461-day four-year cycle whose first year is leap, then walks cumulative month tables
 * to find the month and day.
 */
using System;

namespace ServiceTool.Services
{
    public class DateTimeServices
    {
        //Conversion of seconds
        private const uint SECONDS_IN_LEAP_YEAR = 31622400;
        private const uint SECONDS_IN_NON_LEAP_YEAR = 31536000;
        private const uint SECONDS_IN_FOUR_YEARS = 126230400;
        private const uint SECONDS_IN_1_WEEK = 604800;
        private const uint SECONDS_IN_2_WEEKS = 1209600;
        private const uint SECONDS_IN_4_WEEKS = 2419200;
        private const uint SECONDS_IN_DAY = 86400;
        private const uint SECONDS_IN_HOUR = 3600;
        private const uint SECONDS_IN_MINUTE = 60;
        private const uint MINUTES_IN_DAY = 1440;
        private const uint DAYS_IN_LEAP_YEAR = 366;
        private const uint DAYS_IN_NON_LEAP_YEAR = 365;
        private const uint DAYS_IN_FOUR_YEARS = 1461;
        private const uint SECONDS_IN_100_YEARS = 3155760000;//(SECONDS_IN_4_YEARS * 25)
        private const int ADVANCED_START_YEAR = 2000;
        /// <summary>
        /// Cumulative day counts at the end of each month, with index 0 holding zero, so entry m is
        /// the days before month m+1 and entry m-1 the days before month m; index 12 equals the
        /// year length.
        /// </summary>
        private ushort[] days_to_month_end_in_non_leap_year = new ushort[] { 0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334, 365 };
        /// <summary>
        /// Same table for a leap year: from February's end onward each entry is one higher because
        /// February has 29 days.
        /// </summary>
        private ushort[] days_to_month_end_in_leap_year = new ushort[] { 0, 31, 60, 91, 121, 152, 182, 213, 244, 274, 305, 335, 366 };

        //Advanced Date struct
        public struct Date
        {
            public int day;
            public int date;
            public int months;
            public int years;
        }
        //Advanced Days
        public enum Days
        {
            MONDAY = 1,
            TUESDAY,
            WEDNESDAY,
            THURSDAY,
            FRIDAY,
            SATURDAY,
            SUNDAY
        }
        //Advanced Months
        public enum Months
        {
            JANUARY = 1,
            FEBRUARY,
            MARCH,
            APRIL,
            MAY,
            JUNE,
            JULY,
            AUGUST,
            SEPTEMBER,
            OCTOBER,
            NOVEMBER,
            DECEMBER
        }
        //Advanced time struct
        public struct Time
        {
            public int seconds;
            public int minutes;
            public int hours;
        }

        //Advanced time-date struct
        public struct TimeDate
        {
            public Time time;
            public Date date;
        }

        //Convert seconds32 to date
        private void ConvertSeconds32ToTimeDateStruct(ref TimeDate time_date_struct, uint seconds32)
        {
            // Day number counted from 1, so seconds 0 through 86399 are day 1; the uint maximum
            // divided by 86400 gives 49710, which still fits a ushort.
            ushort total_days_since_y2000 = Convert.ToUInt16((seconds32 / SECONDS_IN_DAY) + 1);
            byte years, years_since_leap_year, month = 0, date, hours, minutes, seconds;
            ushort total_days_in_year, day_of_year;
            // Seconds into the current day, 0 to 86399, kept for the clock part at the end.
            uint remaining_seconds = seconds32 % SECONDS_IN_DAY;

            //Get number of years since y2000
            years = Convert.ToByte((total_days_since_y2000 - 1) / DAYS_IN_FOUR_YEARS);//1461 days in 4years

            //Get days since first year of current leap year
            total_days_in_year = Convert.ToUInt16(total_days_since_y2000 - (years * DAYS_IN_FOUR_YEARS));

            // Position within the four-year block runs 1 to 1461; the first 366 days belong to the
            // leap year, and each following 365-day span moves to the next year of the block.
            if (total_days_in_year <= DAYS_IN_LEAP_YEAR)
            {
                //Get number of years since beginning of leap year
                years_since_leap_year = 0;
                day_of_year = total_days_in_year;
            }
            else if (total_days_in_year <= (DAYS_IN_LEAP_YEAR + DAYS_IN_NON_LEAP_YEAR))
            {
                years_since_leap_year = 1;
                day_of_year = Convert.ToUInt16(total_days_in_year - DAYS_IN_LEAP_YEAR);
            }
            else if (total_days_in_year <= (DAYS_IN_LEAP_YEAR + DAYS_IN_NON_LEAP_YEAR + DAYS_IN_NON_LEAP_YEAR))
            {
                years_since_leap_year = 2;
                day_of_year = Convert.ToUInt16(total_days_in_year - DAYS_IN_LEAP_YEAR - DAYS_IN_NON_LEAP_YEAR);
            }
            else
            {
                years_since_leap_year = 3;
                // Only days 1097 to 1461 of the block reach here, giving day_of_year 1 to 365.
                day_of_year = Convert.ToUInt16(total_days_in_year - DAYS_IN_LEAP_YEAR - DAYS_IN_NON_LEAP_YEAR - DAYS_IN_NON_LEAP_YEAR);
            }

            //Write to time_struct years addition
            years = Convert.ToByte((years * 4) + years_since_leap_year);

            //Get months
            if (years == 0 || (years % 4) == 0)//If leap year
            {
                //Get date and month
                for (month = Convert.ToByte(Months.JANUARY); day_of_year > days_to_month_end_in_leap_year[month]; )
                    month++;
                // The loop stops at the first month whose cumulative end is not below day_of_year,
                // so subtracting the previous month's end gives the day of the month; e.g.
                // seconds32 of 5270400 is day 62, the loop passes 31 and 60 to stop at month 3,
                // and 62 minus 60 gives March 2, 2000.
                date = Convert.ToByte(day_of_year - days_to_month_end_in_leap_year[month - 1]);
            }
            else//if 2,3,or 4th year of leap year
            {
                for (month = (byte)Months.JANUARY; day_of_year > days_to_month_end_in_non_leap_year[month]; )
                    month++;
                // Same walk over the non-leap table, e.g. day_of_year 60 passes 31 and 59 and
                // stops at month 3, giving date 1.
                date = (byte)(day_of_year - days_to_month_end_in_non_leap_year[month - 1]);
            }

            //Convert time portion of seconds32 to hours, minutes and seconds
            hours = Convert.ToByte(remaining_seconds / SECONDS_IN_HOUR);
            // Leftover seconds after whole hours, at most 3599, split into minutes and seconds
            // below.
            ushort remaining_hour_mins = Convert.ToUInt16(remaining_seconds - (hours * SECONDS_IN_HOUR));
            minutes = Convert.ToByte(remaining_hour_mins / SECONDS_IN_MINUTE);
            seconds = Convert.ToByte(remaining_hour_mins - (minutes * SECONDS_IN_MINUTE));

            //Write to data struct
            time_date_struct.time.seconds = seconds;
            time_date_struct.time.minutes = minutes;
            time_date_struct.time.hours = hours;
            // date and months are 1-based, while years stays an offset from 2000 that the callers
            // turn into a full year.
            time_date_struct.date.date = date;
            time_date_struct.date.months = month;
            time_date_struct.date.years = years;
        }

        //Return Advanced Date Time
        public DateTime GetAdvancedDateTime(uint date_time)
        {
            TimeDate time_date_struct = new TimeDate();
            ConvertSeconds32ToTimeDateStruct(ref time_date_struct, date_time);
            // Year is the offset plus ADVANCED_START_YEAR; seconds32 of 0 gives 2000-01-01
            // 00:00:00.
            return new DateTime(time_date_struct.date.years + ADVANCED_START_YEAR,
                                time_date_struct.date.months,
                                time_date_struct.date.date,
                                time_date_struct.time.hours,
                                time_date_struct.time.minutes,
                                time_date_struct.time.seconds);
        }

        //Return Advanced Date
        public DateTime GetAdvancedDate(uint date_time)
        {
            TimeDate time_date_struct = new TimeDate();
            ConvertSeconds32ToTimeDateStruct(ref time_date_struct, date_time);
            // Same conversion, but only year, month and day are passed, so the result's time of
            // day is midnight.
            return new DateTime(time_date_struct.date.years + ADVANCED_START_YEAR,
                                time_date_struct.date.months,
                                time_date_struct.date.date);
        }
    }
}
