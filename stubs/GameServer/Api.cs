// Stand-in for the game's servers: the endpoints. Requests are JSON bodies (multipart form for
// updateProfile); ids may be strings or numbers. Every JSON reply has "success" (1 or 0) and
// "status" (true or false) unless noted. Replies:
//   signUp {userName,email,mobile,password,countryName,referralCode?} -> {success,status,message}; sends an OTP
//   OtpVerify {mobile,otp} -> the login reply (success: signed in and verified) or {success:0,status:false,message:"Invalid OTP"}
//   resendOtp {mobile} -> {success,status,message}; sends an OTP
//   login {email: mobile or Facebook id, password, LoginType: "phone"|"Facebook", deviceId}
//     -> {success:1,status:true,message,result:{userId(int),userName,emailId,mobile,countryName,socialId,userProfile,
//         referalCode,mainWallet,winWallet,privilage,referredAmt,lastSpinDate}}
//     or {success:0,status:false,message}: "User not found", "Invalid mobile number or password",
//        "User is blocked by admin", "User Not Verified" (sends an OTP; result:[{emailId,mobile}]), "Device Id not matched"
//     A Facebook id not known yet signs up a new verified user.
//   forgotPassword {mobile} -> {success,status,message}; sends an OTP
//   changePassword {mobile, newPassword, otp | oldPassword} -> {success,status,message:"Password changed successfully"|...}
//   GetUserDataByEmail {email} -> {success,status,message,result: as login}
//   getSettings -> [{maintainance:"Yes"|"No",maintainanceMsg,version}]
//   updateDevice {email,password,deviceId,...} -> {success,status,message:"Device Id updated successfully"|...}
//   updateReferToBalance {userId} -> {success,status,message}
//   getplayerProgress {userId} -> {success,status,data:[{userId,playerProgress}]}; updateplayerProgress {userId,playerProgress}
//   getrummyrooms {gameMode: GameMode number or name} -> {success,status,message,result:[RoomData fields, enums as numbers]}
//   forceLeftPlayer {tableId,userId} (table server) -> {success,status,message}: the player leaves the table as its socket would;
//     an unknown table or a player not at it is refused
//   Kyc/getKyc {userId} -> {success,status,message,data:{adharCard_no,adharUserName,is_aadharVerified,adharFron_img,adharBack_img,
//       panCard_no,panUserName,is_panVerified,pan_img,accno,acc_holderName,ifsc,bank_name,bank_city,is_bankVerified,kyc_status}}
//   Kyc/addKyc {UpdateKYCData: aadhaar, PAN (images base64 PNG) or bank fields} -> {success,status,message:"kyc added succesfully"}
//   myReferrRecord {userId} -> {success,status,message,result:[{referralUser,singupAmt,date}]}
//   getGameHistory {userId} -> {success,status,message,result:[{tableId,gameType,betValue,isWin:"Win"|"Loss",winOrLossAmount,dateAndTime}]}
//   transition {userId} -> {success,data:[[game rows],[bonus rows],[deposit rows],[withdrawal rows]]} (data [] when none)
//   Withdraw/addWithdrawAmount {WithdrawData} -> {success,status,msg:"Withdraw amount successfully"|...}
//   updateProfile multipart {userId,user_name,email,mobile,country_name, file profileImage} -> {success,status,message:"Profile updated successfully"|...}
//   addSupport {userId,message} -> {success,status,message: the user's ticket number}; the message is kept with the user
//   bonusAdd {userId,amount} -> {success,status,message}, a Bonus row of the amount; addSpinWheel {userId,coins} -> {success,status,message}
//   getSpinPrices -> {success,status,result:[{value}] x15}; leaderBoard -> {success,status,response:[{user_name: the user id,allTotalPlayCoins}]}
//     (the players who played, most won first; none: {success:0,status:false,message})
//   getTournamentListByUserId {userId} -> {success,result:[{tournamentId,round,roundStatus,isEnter:"Yes"|"No"}]}
//   getTournaments -> {success,status,getData:[{tournamentId,tournamentName,entryFees,winnerPrice,maxPlayerInTable,maxPlayerInTournament,
//       registerPlayerCount,adminCommission,currentRound,status,tournamentDate:"yyyy-MM-dd",tournamentTime:"HH:mm:ss",roundDuration,
//       cardDropTimeInSec,firstDropPoint,middleDropPoint,maxPointLimit,gameOrpoint,valueType,gameType:"Point"|"Pool"|"Bestof"}]}
//   tournamentRegistration / tournamentUnRegistration {userId,tournamentId} -> {success,status,message,coins: main wallet}
//   getCurrentTime -> text "yyyy-MM-dd HH:mm:ss" (server local time); winnerList {tournamentId} -> {status,response:[{userName,winningPrice}]}
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    class Api
    {
        public State state;
        public string baseUrl;
        public JObject body;
        public Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        public static readonly Dictionary<string, Func<Api, object>> Routes = new Dictionary<string, Func<Api, object>>
        {
            ["/signUp"] = a => a.SignUp(),
            ["/OtpVerify"] = a => a.OtpVerify(),
            ["/resendOtp"] = a => a.ResendOtp(),
            ["/login"] = a => a.Login(),
            ["/forgotPassword"] = a => a.ForgotPassword(),
            ["/changePassword"] = a => a.ChangePassword(),
            ["/GetUserDataByEmail"] = a => a.GetUserDataByEmail(),
            ["/getSettings"] = a => new[] { new { maintainance = a.state.settings.Value<string>("maintainance"), maintainanceMsg = a.state.settings.Value<string>("maintainanceMsg"), version = a.state.settings.Value<string>("version") } },
            ["/updateDevice"] = a => a.UpdateDevice(),
            ["/updateReferToBalance"] = a => a.UpdateReferToBalance(),
            ["/getplayerProgress"] = a => a.GetPlayerProgress(),
            ["/updateplayerProgress"] = a => a.UpdatePlayerProgress(),
            ["/getrummyrooms"] = a => a.GetRooms(),
            ["/forceLeftPlayer"] = a => Table.ForceLeave(a.state.tables, a.Get("tableId"), a.Get("userId")) is string error ? Fail(error) : Ok("Player left the table"),
            ["/PhpApis/index.php/Kyc/getKyc"] = a => a.GetKyc(),
            ["/PhpApis/index.php/Kyc/addKyc"] = a => a.AddKyc(),
            ["/myReferrRecord"] = a => a.ReferralRecord(),
            ["/getGameHistory"] = a => a.GameHistory(),
            ["/transition"] = a => a.Transactions(),
            ["/PhpApis/index.php/Withdraw/addWithdrawAmount"] = a => a.Withdraw(),
            ["/updateProfile"] = a => a.UpdateProfile(),
            ["/addSupport"] = a => a.AddSupport(),
            ["/bonusAdd"] = a => a.BonusAdd(),
            ["/addSpinWheel"] = a => a.AddSpinWheel(),
            ["/getSpinPrices"] = a => new { success = 1, status = true, message = "Spin prices", result = a.state.spinPrizes.Select(p => new { value = p.ToString() }) },
            ["/leaderBoard"] = a => a.Leaderboard(),
            ["/getTournamentListByUserId"] = a => a.RegisteredTournaments(),
            ["/getTournaments"] = a => a.Tournaments(),
            ["/tournamentRegistration"] = a => a.Register(true),
            ["/tournamentUnRegistration"] = a => a.Register(false),
            ["/getCurrentTime"] = a => State.Time(DateTime.Now),
            ["/winnerList"] = a => a.Winners(),
        };

        static readonly string[] GameModes = { "ONLINE", "PLAY_WITH_FRIENDS", "FUN_MODE", "TOURNAMENT", "OFFLINE" };

        string Get(string key) => body[key] == null || body[key].Type == JTokenType.Null ? null : body[key].ToString().Trim();

        User Caller() => state.ById(Get("userId"));

        static object Ok(string message) => new { success = 1, status = true, message };

        static object Fail(string message) => new { success = 0, status = false, message };

        static string Image(string name) => "/PhpApis/uploads/" + name + ".png";

        #region Sign-in

        object SignUp()
        {
            string mobile = Get("mobile"), email = Get("email"), password = Get("password"), userName = Get("userName");
            if (string.IsNullOrEmpty(mobile) || string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password) || string.IsNullOrEmpty(userName))
            {
                return Fail("Please fill all the fields");
            }
            if (state.ByMobile(mobile) != null)
            {
                return Fail("Mobile number already registered");
            }
            if (state.users.Any(u => u.emailId == email))
            {
                return Fail("Email id already registered");
            }
            string referralCode = Get("referralCode") ?? "";
            if (referralCode != "" && !state.users.Any(u => u.referalCode == referralCode))
            {
                return Fail("Invalid referral code");
            }

            User user = state.AddUser(userName);
            user.mobile = mobile;
            user.emailId = email;
            user.password = password;
            user.countryName = Get("countryName") ?? user.countryName;
            user.referredBy = referralCode;
            state.SendOtp(mobile);
            return Ok("OTP sent to your mobile number");
        }

        object OtpVerify()
        {
            User user = state.ByMobile(Get("mobile"));
            if (user == null)
            {
                return Fail("User not found");
            }
            if (!state.CheckOtp(user.mobile, Get("otp")))
            {
                return Fail("Invalid OTP");
            }

            if (!user.verified)
            {
                user.verified = true;
                User referrer = state.users.FirstOrDefault(u => user.referredBy != "" && u.referalCode == user.referredBy);
                if (referrer != null)
                {
                    referrer.referredAmt += state.settings.Value<decimal>("referralBonus");
                }
            }
            return new { success = 1, status = true, message = "OTP verified successfully", result = Result(user) };
        }

        object ResendOtp()
        {
            if (state.ByMobile(Get("mobile")) == null)
            {
                return Fail("User not found");
            }
            state.SendOtp(Get("mobile"));
            return Ok("OTP sent successfully");
        }

        object Login()
        {
            string id = Get("email"), password = Get("password");
            User user;
            if (Get("LoginType") == "Facebook")
            {
                user = state.users.FirstOrDefault(u => u.socialId != "" && u.socialId == id);
                if (user == null && !string.IsNullOrEmpty(id))
                {
                    user = state.AddUser("Player " + id.Substring(Math.Max(0, id.Length - 4)));
                    user.socialId = id;
                    user.verified = true;
                }
            }
            else
            {
                user = state.ByMobile(id);
            }

            if (user == null)
            {
                return Fail("User not found");
            }
            if (!user.HasPassword(password))
            {
                return Fail("Invalid mobile number or password");
            }
            if (user.blocked)
            {
                return Fail("User is blocked by admin");
            }
            if (!user.verified)
            {
                state.SendOtp(user.mobile);
                return new { success = 0, status = false, message = "User Not Verified", result = new[] { new { user.emailId, user.mobile } } };
            }
            if (user.deviceId != "" && user.deviceId != Get("deviceId"))
            {
                return Fail("Device Id not matched");
            }

            user.deviceId = Get("deviceId") ?? "";
            return new { success = 1, status = true, message = "Login successfully", result = Result(user) };
        }

        object Result(User user)
        {
            return new
            {
                user.userId,
                user.userName,
                user.emailId,
                user.mobile,
                user.countryName,
                user.socialId,
                userProfile = user.profileImage == "" ? "" : baseUrl + user.profileImage,
                user.referalCode,
                mainWallet = State.Money(user.mainWallet),
                winWallet = State.Money(user.winWallet),
                user.privilage,
                referredAmt = State.Money(user.referredAmt),
                lastSpinDate = user.lastSpin == null ? "0000-00-00 00:00:00" : State.Time(user.lastSpin.Value),
            };
        }

        object ForgotPassword()
        {
            User user = state.ByMobile(Get("mobile"));
            if (user == null)
            {
                return Fail("User not found");
            }
            state.SendOtp(user.mobile);
            return Ok("OTP sent to your mobile number");
        }

        object ChangePassword()
        {
            User user = state.ByMobile(Get("mobile"));
            string newPassword = Get("newPassword");
            if (user == null)
            {
                return Fail("User not found");
            }
            if (string.IsNullOrEmpty(newPassword))
            {
                return Fail("Please enter the new password");
            }
            if (Get("otp") != null ? !state.CheckOtp(user.mobile, Get("otp")) : user.password != Get("oldPassword"))
            {
                return Fail(Get("otp") != null ? "Invalid OTP" : "Old password does not match");
            }
            user.password = newPassword;
            return Ok("Password changed successfully");
        }

        object GetUserDataByEmail()
        {
            User user = state.users.FirstOrDefault(u => u.emailId != "" && u.emailId == Get("email"));
            if (user == null)
            {
                return Fail("User not found");
            }
            return new { success = 1, status = true, message = "User found", result = Result(user) };
        }

        object UpdateDevice()
        {
            string id = Get("email"), password = Get("password");
            User user = state.users.FirstOrDefault(u => id != null && (u.mobile == id || u.socialId == id));
            if (user == null || !user.HasPassword(password))
            {
                return Fail("Invalid mobile number or password");
            }
            if (user.blocked)
            {
                return Fail("User is blocked by admin");
            }
            user.deviceId = Get("deviceId") ?? "";
            return Ok("Device Id updated successfully");
        }

        object UpdateReferToBalance()
        {
            User user = Caller();
            if (user == null)
            {
                return Fail("User not found");
            }
            if (user.referredAmt > 0)
            {
                user.mainWallet += user.referredAmt;
                user.rows.Add(new Row { kind = "bonus", by = "Referral", amount = user.referredAmt, fromUserId = user.userId });
                user.referredAmt = 0;
            }
            return Ok("Referral amount added to your wallet");
        }

        object GetPlayerProgress()
        {
            User user = Caller();
            if (user == null)
            {
                return Fail("User not found");
            }
            return new { success = 1, status = true, message = "Player progress", data = new[] { new { userId = user.userId.ToString(), user.playerProgress } } };
        }

        object UpdatePlayerProgress()
        {
            User user = Caller();
            if (user == null)
            {
                return Fail("User not found");
            }
            user.playerProgress = Get("playerProgress") ?? "";
            return Ok("Player progress updated");
        }

        object GetRooms()
        {
            string mode = Get("gameMode");
            int index = Array.IndexOf(GameModes, mode);
            mode = index >= 0 ? index.ToString() : mode;
            List<JToken> rooms = state.rooms.Where(r => mode == null || r.Value<string>("gameMode") == mode).ToList();
            if (rooms.Count == 0)
            {
                return Fail("No rooms found");
            }
            return new { success = 1, status = true, message = "Rooms found", result = rooms };
        }

        #endregion

        #region Profile, KYC and histories

        object GetKyc()
        {
            User user = Caller();
            if (user == null)
            {
                return Fail("User not found");
            }
            Kyc k = user.kyc;
            string Url(string name) => state.files.ContainsKey(Image(name)) ? baseUrl + Image(name) : "";
            return new
            {
                success = 1,
                status = true,
                message = "Kyc details",
                data = new
                {
                    k.adharCard_no, k.adharUserName, k.is_aadharVerified,
                    adharFron_img = Url("kyc_" + user.userId + "_aadhaar_front"),
                    adharBack_img = Url("kyc_" + user.userId + "_aadhaar_back"),
                    k.panCard_no, k.panUserName, k.is_panVerified,
                    pan_img = Url("kyc_" + user.userId + "_pan"),
                    k.accno, k.acc_holderName, k.ifsc, k.bank_name, k.bank_city, k.is_bankVerified,
                    kyc_status = user.KycStatus(),
                },
            };
        }

        object AddKyc()
        {
            User user = Caller();
            if (user == null)
            {
                return Fail("User not found");
            }
            Kyc k = user.kyc;
            Dictionary<string, byte[]> images = new Dictionary<string, byte[]>();
            try
            {
                foreach ((string key, string name) in new[] { ("aadharFrontImg", "aadhaar_front"), ("aadharBackImg", "aadhaar_back"), ("panImg", "pan") })
                {
                    if (Get(key) != null)
                    {
                        images[Image("kyc_" + user.userId + "_" + name)] = Convert.FromBase64String(Get(key));
                    }
                }
            }
            catch (FormatException)
            {
                return Fail("Invalid image");
            }

            if (Get("aadharNo") != null)
            {
                if (images.Count(i => i.Key.Contains("aadhaar")) < 2)
                {
                    return Fail("Please upload all Aadhaar images");
                }
                k.adharCard_no = Get("aadharNo");
                k.adharUserName = Get("aadharUserName") ?? "";
                k.is_aadharVerified = "Pending";
            }
            if (Get("panNo") != null)
            {
                if (!images.Keys.Any(i => i.Contains("_pan")))
                {
                    return Fail("Please upload a PAN image");
                }
                k.panCard_no = Get("panNo");
                k.panUserName = Get("panUserName") ?? "";
                k.is_panVerified = "Pending";
            }
            if (Get("accno") != null)
            {
                k.accno = Get("accno");
                k.acc_holderName = Get("accHolderName") ?? "";
                k.ifsc = Get("ifsc") ?? "";
                k.bank_name = Get("bankName") ?? "";
                k.bank_city = Get("bankCity") ?? "";
                k.is_bankVerified = "Pending";
            }
            foreach (KeyValuePair<string, byte[]> image in images)
            {
                state.files[image.Key] = image.Value;
            }
            return Ok("kyc added succesfully");
        }

        object ReferralRecord()
        {
            User user = Caller();
            if (user == null)
            {
                return Fail("User not found");
            }
            var result = state.users.Where(u => u.verified && u.referredBy == user.referalCode).OrderByDescending(u => u.created)
                .Select(u => new { referralUser = u.userName, singupAmt = State.Money(state.settings.Value<decimal>("referralBonus")), date = State.Time(u.created) }).ToList();
            if (result.Count == 0)
            {
                return new { success = 0, status = false, message = "No record found", result };
            }
            return new { success = 1, status = true, message = "Referral records", result };
        }

        object GameHistory()
        {
            User user = Caller();
            if (user == null)
            {
                return Fail("User not found");
            }
            var result = user.rows.Where(r => r.kind == "game").OrderByDescending(r => r.created).Select(r => new
            {
                r.tableId,
                r.gameType,
                betValue = State.Money(r.bet),
                isWin = r.win ? "Win" : "Loss",
                winOrLossAmount = State.Money(r.amount),
                dateAndTime = State.Time(r.created),
            }).ToList();
            if (result.Count == 0)
            {
                return new { success = 0, status = false, message = "No record found", result };
            }
            return new { success = 1, status = true, message = "Game history", result };
        }

        // Rows as the client tells them apart: Iswin for game results, fromUserId for bonuses,
        // type "Deposit" for deposits, anything else for withdrawals.
        object Transactions()
        {
            User user = Caller();
            if (user == null)
            {
                return new { success = 0, data = new object[0] };
            }
            List<List<JObject>> data = new[] { "game", "bonus", "deposit", "withdraw" }.Select(kind => user.rows.Where(r => r.kind == kind).OrderBy(r => r.created).Select(r =>
            {
                JObject row = new JObject { ["betvalue"] = (double)r.bet, ["coins"] = (double)r.amount, ["created"] = r.created.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) };
                if (kind == "game")
                {
                    row["Iswin"] = r.win ? 1 : 0;
                    row["gameType"] = r.gameType;
                    row["winnigAmount"] = State.Money(r.amount);
                    row["tableId"] = r.tableId;
                }
                else if (kind == "bonus")
                {
                    row["fromUserId"] = r.fromUserId;
                    row["referalAmountBy"] = r.by;
                    row["referalAmount"] = (double)r.amount;
                }
                else
                {
                    row["type"] = kind == "deposit" ? "Deposit" : "Withdraw";
                    row["status"] = r.status;
                    row["amount"] = (double)r.amount;
                    row["orderId"] = r.orderId;
                }
                return row;
            }).ToList()).ToList();
            return new { success = 1, data = data.Any(list => list.Count > 0) ? data : new List<List<JObject>>() };
        }

        object Withdraw()
        {
            User user = Caller();
            decimal.TryParse(Get("withdrawAmount"), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal amount);
            string message = user == null ? "User not found"
                : user.KycStatus() != "Verified" || user.kyc.is_bankVerified != "Verified" ? "Please verify your KYC and Bank Details first."
                : amount < 100 ? "Minimum withdraw amount is 100"
                : amount > user.winWallet ? "Insufficient winning balance" : null;
            if (message != null)
            {
                return new { success = 0, status = false, msg = message };
            }
            user.winWallet -= amount;
            user.rows.Add(new Row { kind = "withdraw", amount = amount, status = "Pending", orderId = Get("orderId") ?? "" });
            return new { success = 1, status = true, msg = "Withdraw amount successfully" };
        }

        object UpdateProfile()
        {
            User user = Caller();
            string mobile = Get("mobile"), email = Get("email");
            if (user == null)
            {
                return Fail("User not found");
            }
            if (string.IsNullOrEmpty(Get("user_name")) || string.IsNullOrEmpty(email) || string.IsNullOrEmpty(mobile))
            {
                return Fail("Please fill all the fields");
            }
            if (state.users.Any(u => u != user && (u.mobile == mobile || u.emailId == email)))
            {
                return Fail("Mobile number or email id already registered");
            }
            user.userName = Get("user_name");
            user.emailId = email;
            user.mobile = mobile;
            user.countryName = Get("country_name") ?? user.countryName;
            if (files.TryGetValue("profileImage", out byte[] picture))
            {
                user.profileImage = Image("profileImages/user_" + user.userId + "_profile_picture");
                state.files[user.profileImage] = picture;
            }
            return Ok("Profile updated successfully");
        }

        object AddSupport()
        {
            User user = Caller();
            if (user == null)
            {
                return Fail("User not found");
            }
            user.supportMessages.Add(Get("message") ?? "");
            return Ok("Thank you, we received your message (ticket " + user.supportMessages.Count + ")");
        }

        #endregion

        #region Wallet rewards

        object BonusAdd()
        {
            User user = Caller();
            if (user == null)
            {
                return Fail("User not found");
            }
            decimal.TryParse(Get("amount"), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal amount);
            user.rows.Add(new Row { kind = "bonus", by = "Bonus", amount = amount, fromUserId = user.userId });
            return Ok("Bonus added successfully");
        }

        object AddSpinWheel()
        {
            User user = Caller();
            if (user == null)
            {
                return Fail("User not found");
            }
            if (user.lastSpin != null && (DateTime.Now - user.lastSpin.Value).TotalHours < 24)
            {
                return Fail("Spin is not available yet");
            }
            if (!int.TryParse(Get("coins"), out int coins) || !state.spinPrizes.Contains(coins))
            {
                return Fail("Invalid spin prize");
            }
            user.lastSpin = DateTime.Now;
            user.mainWallet += coins;
            user.rows.Add(new Row { kind = "bonus", by = "SpinWheel", amount = coins, fromUserId = user.userId });
            return Ok("Congratulations! You won " + coins + " coins");
        }

        object Leaderboard()
        {
            var response = state.users.Where(u => u.verified && !u.blocked && u.rows.Any(r => r.kind == "game"))
                .Select(u => new { user_name = u.userId.ToString(), total = u.rows.Where(r => r.kind == "game" && r.win).Sum(r => r.amount) })
                .OrderByDescending(u => u.total).Select(u => new { u.user_name, allTotalPlayCoins = State.Money(u.total) });
            return response.Any() ? new { success = 1, status = true, message = "Leaderboard", response } : Fail("No records found");
        }

        #endregion

        #region Tournaments

        object RegisteredTournaments()
        {
            User user = Caller();
            var result = state.tournaments.Where(t => user != null && t.registered.Contains(user.userId))
                .Select(t => new { t.tournamentId, round = t.currentRound, roundStatus = t.Phase(), isEnter = "No" });
            return new { success = 1, status = true, message = "Registered tournaments", result };
        }

        object Tournaments()
        {
            var getData = state.tournaments.Select(t => new
            {
                t.tournamentId,
                t.tournamentName,
                entryFees = State.Money(t.entryFees),
                winnerPrice = State.Money(t.winnerPrice),
                t.maxPlayerInTable,
                t.maxPlayerInTournament,
                registerPlayerCount = t.registered.Count,
                adminCommission = State.Money(t.adminCommission),
                t.currentRound,
                status = t.Phase(),
                tournamentDate = t.start.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                tournamentTime = t.start.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                t.roundDuration,
                t.cardDropTimeInSec,
                t.firstDropPoint,
                t.middleDropPoint,
                t.maxPointLimit,
                t.gameOrpoint,
                t.valueType,
                t.gameType,
            });
            return new { success = 1, status = true, message = "Tournaments", getData };
        }

        object Register(bool isRegister)
        {
            User user = Caller();
            Tournament t = state.tournaments.FirstOrDefault(x => x.tournamentId == Get("tournamentId"));
            string message = user == null ? "User not found"
                : t == null ? "Tournament not found"
                : !t.RegistrationOpen() ? "Registration is closed"
                : t.registered.Contains(user.userId) == isRegister ? (isRegister ? "Already registered" : "Not registered")
                : isRegister && t.registered.Count >= t.maxPlayerInTournament ? "Tournament is full"
                : isRegister && user.mainWallet + user.winWallet < t.entryFees ? "You don't have sufficient balance to Register" : null;
            if (message != null)
            {
                return Fail(message);
            }

            if (isRegister)
            {
                decimal fromMain = Math.Min(user.mainWallet, t.entryFees);
                user.mainWallet -= fromMain;
                user.winWallet -= t.entryFees - fromMain;
                t.registered.Add(user.userId);
            }
            else
            {
                user.mainWallet += t.entryFees;
                t.registered.Remove(user.userId);
            }
            return new { success = 1, status = true, message = isRegister ? "Registration Success" : "Successfully Unregistered", coins = State.Money(user.mainWallet) };
        }

        // An ended tournament lists its prize winners, then the other players with prize "0".
        object Winners()
        {
            Tournament t = state.tournaments.FirstOrDefault(x => x.tournamentId == Get("tournamentId"));
            if (t == null || t.status != "Complete")
            {
                return Fail("Winners are not declared yet");
            }
            var response = Enumerable.Range(1, t.winners + 2).Select(rank => new
            {
                userName = "Player " + rank.ToString("D2"),
                winningPrice = rank > t.winners ? "0" : State.Money(Math.Round(t.winnerPrice * 2 / t.winners * (t.winners + 1 - rank) / (t.winners + 1))),
            });
            return new { success = 1, status = true, message = "Winners", response };
        }

        #endregion
    }
}
