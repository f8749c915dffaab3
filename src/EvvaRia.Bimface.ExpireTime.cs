/*
 * Decides when tokens must be fetched again: it keeps one expiry time for the access token and a
 * per-ID fetch time for view tokens. Each check compares against a current time passed in by the
 * caller.
 */
using System;
using System.Collections.Generic;

namespace EvvaRia.Bimface
{
    class ExpireTime
    {
        public ExpireTime()
        {

        }

        const int _accessTokenAllowance = 2;//Token提前刷新的余量——2小时
        DateTime _accessTokenExpireTime;

        internal void SetAccessTokenExpireTime(DateTime datetime)
        {
            _accessTokenExpireTime = datetime;
        }

        internal bool ValidAccessTokenExpiration(DateTime datetime)
        {
            // Returns true, meaning refresh, once the given time is within two hours of expiry.
            // For example, expiry 12:00 and now 10:30 gives 12:30 > 12:00, so true. Before any
            // expiry is set the field holds DateTime.MinValue, so the result is true.
            if (datetime.AddHours(_accessTokenAllowance) > _accessTokenExpireTime)
                return true;
            return false;
        }

        const int _viewTokenHours = 12;
        const int _viewTokenAllowance = 10;//允许误差10Min
        Dictionary<long, DateTime> _viewTokenGetTimeDic = new Dictionary<long, DateTime>();

        internal void SetViewTokenGetTime(long id, DateTime datetime)
        {
            if (_viewTokenGetTimeDic.ContainsKey(id))
                _viewTokenGetTimeDic[id] = datetime;
            else
                _viewTokenGetTimeDic.Add(id, datetime);
        }

        internal bool ValidViewTokenExpiration(long id, DateTime datetime)
        {
            //如果不包含ID主键，直接返回true
            if (!_viewTokenGetTimeDic.ContainsKey(id))
                return true;

            // A view token counts as live for 11h50m after it was fetched. Fetched at 08:00 gives
            // false up to 19:49:59, and true from 19:50 on.
            if (_viewTokenGetTimeDic[id].AddHours(_viewTokenHours).AddMinutes(-_viewTokenAllowance) > datetime)
                return false;
            return true;
        }

        internal void RemoveViewTokenTime(long id)
        {
            if (_viewTokenGetTimeDic.ContainsKey(id))
                _viewTokenGetTimeDic.Remove(id);
        }
    }
}
