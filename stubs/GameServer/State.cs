// Stand-in for the game's servers: the in-memory state (users, wallets, KYC, histories,
// tournaments, spin dates), seeded from seed.json. Seed times are relative to the load time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    class Kyc
    {
        public string adharCard_no = "", adharUserName = "", is_aadharVerified = "Not Submitted";
        public string panCard_no = "", panUserName = "", is_panVerified = "Not Submitted";
        public string accno = "", acc_holderName = "", ifsc = "", bank_name = "", bank_city = "", is_bankVerified = "Not Submitted";
    }

    // One wallet movement. kind: game (win or loss), bonus (by: SpinWheel, Signup, Referral, Bonus),
    // deposit, withdraw.
    class Row
    {
        public string kind, gameType = "", tableId = "", by = "", status = "Success", orderId = "";
        public decimal bet, amount;
        public bool win;
        public int fromUserId;
        public DateTime created = DateTime.Now;
        [JsonProperty] double daysAgo { set { created = DateTime.Now.AddDays(-value); } }
    }

    class User
    {
        public int userId;
        public string userName, emailId = "", mobile = "", password = "", countryName = "India", socialId = "";
        public string referalCode, referredBy = "", deviceId = "", privilage = "0", playerProgress = "", profileImage = "";
        public decimal mainWallet, winWallet, referredAmt;
        public bool verified, blocked;
        public DateTime? lastSpin;
        public DateTime created = DateTime.Now;
        public Kyc kyc = new Kyc();
        public List<Row> rows = new List<Row>();
        public List<string> supportMessages = new List<string>();
        [JsonProperty] double spunHoursAgo { set { lastSpin = DateTime.Now.AddHours(-value); } }
        [JsonProperty] double createdDaysAgo { set { created = DateTime.Now.AddDays(-value); } }

        public bool HasPassword(string value) => value != null && (value == password && password != "" || value == socialId && socialId != "");

        public string KycStatus()
        {
            if (kyc.is_aadharVerified == "Verified" && kyc.is_panVerified == "Verified") return "Verified";
            return kyc.is_aadharVerified == "Pending" || kyc.is_panVerified == "Pending" ? "Pending" : "Not Submitted";
        }
    }

    class Tournament
    {
        public string tournamentId, tournamentName, status = "", valueType = "Point", gameType = "Point";
        public decimal entryFees, winnerPrice, adminCommission;
        public int maxPlayerInTable, maxPlayerInTournament, currentRound = 1, roundDuration, cardDropTimeInSec, firstDropPoint, middleDropPoint, maxPointLimit, gameOrpoint;
        public List<int> registered = new List<int>();
        public int winners;
        public DateTime start;
        [JsonProperty] double startsInMinutes { set { start = DateTime.Now.AddMinutes(value); } }

        // Registration closes 10 minutes before the start, as the client's countdown shows it.
        public bool RegistrationOpen() => status != "Complete" && currentRound == 1 && (start - DateTime.Now).TotalSeconds > 600;

        public string Phase()
        {
            if (status == "Complete") return status;
            double left = (start - DateTime.Now).TotalSeconds;
            return left > 600 ? "Registration" : left > 0 ? "Closed" : "Running";
        }
    }

    class State
    {
        public JObject settings;
        public List<int> spinPrizes;
        public JArray rooms;
        public List<User> users;
        public List<Tournament> tournaments;
        public Dictionary<string, string> otps = new Dictionary<string, string>();
        public Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        public List<Table> tables = new List<Table>();
        static readonly Random random = new Random();

        public static State Load(string path)
        {
            return JsonConvert.DeserializeObject<State>(File.ReadAllText(path));
        }

        public User ByMobile(string mobile) => users.FirstOrDefault(u => u.mobile != "" && u.mobile == mobile);

        public User ById(string userId) => users.FirstOrDefault(u => u.userId.ToString() == userId);

        public User AddUser(string userName)
        {
            User user = new User { userId = users.Max(u => u.userId) + 1, userName = userName };
            user.referalCode = "RUM" + user.userId;
            users.Add(user);
            return user;
        }

        public void SendOtp(string mobile)
        {
            otps[mobile] = random.Next(0, 1000000).ToString("D6");
            Console.WriteLine("OTP for " + mobile + ": " + otps[mobile]);
        }

        public bool CheckOtp(string mobile, string otp)
        {
            if (otp == null || !otps.TryGetValue(mobile, out string sent) || sent != otp) return false;
            otps.Remove(mobile);
            return true;
        }

        public void Credit(string userId, decimal amount)
        {
            User user = ById(userId) ?? throw new ArgumentException("No user " + userId);
            user.mainWallet += amount;
            user.rows.Add(new Row { kind = "deposit", amount = amount, orderId = "ORD" + random.Next(100000, 999999) });
        }

        public static string Money(decimal value) => value.ToString("0.##", CultureInfo.InvariantCulture);

        public static string Time(DateTime time) => time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }
}
