/*
 * Runs the game's server calls one at a time through a single queue. A static table maps each
 * command component type to its HTTP verb, OAuth flag, scheme and path template. Awake adds one
 * component per table row to this GameObject and keeps it in _nwcmds, so each command type has
 * exactly one instance. registCmd queues a type and starts the connect coroutine when the queue
 * was empty; connect takes the head, sends its request (or loads text from Resources for tutorial
 * and local commands) under a connect wait, a timeout and a retry count, then hands the reply to
 * parse. parse either completes the command, starts an OAuth or configuration command, or passes
 * an error to failedLogic, which drops the whole queue and shows a dialog.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;

/// <summary>
/// Awake overwrites the static instance, so the last NetworkManager to wake is the one that other
/// code reaches through instance.
/// </summary>
public class NetworkManager : MonoBehaviour
{
  /// <summary>
  /// One row of the endpoint table: HTTP verb, whether a Bearer token is attached, URL scheme and
  /// path template. It is a struct, so getData hands back a copy, and changes to that copy never
  /// reach the table.
  /// </summary>
  public struct UrlData
  {
    public UrlData(string method, bool useOAuth, string protocol, string api)
    {
      _method = method;
      _use_oauth = useOAuth;
      _protocol = protocol;
      _api = api;
    }
    
    public string _method;
    public bool _use_oauth;
    public string _protocol;
    public string _api;
  }
  
  /// <summary>
  /// Outcome codes that are passed to command delegates and stored in _error_status. NO_ERROR is
  /// the last value (9), not zero, so a default NetworkError reads as NO_CONNECT; Awake therefore
  /// sets NO_ERROR explicitly before any request.
  /// </summary>
  public enum NetworkError
  {
    /// <summary>
    /// Raised when the connect wait in connect runs out before isConnected turns true, and by
    /// checkReachServer when the request threw or the reply status was 411.
    /// </summary>
    NO_CONNECT = 0,
    /// <summary>
    /// Raised when the per-attempt timer runs out while the device still counts as connected; if it
    /// does not, the same lapse gives FAILED_RECEIVE instead.
    /// </summary>
    TIMEOUT = 1,
    FAILED_RECEIVE = 2,
    MAINTENANCE = 3,
    INVALID_REQUEST = 4,
    /// <summary>
    /// failedLogic has no dialog case for this value, so it reaches the default branch and calls
    /// the executing command's delegate directly.
    /// </summary>
    INCONSISTENT = 5,
    CRITICAL = 6,
    NEED_VERSION_UP = 7,
    SERVER_ERROR = 8,
    NO_ERROR = 9,
  }

  private static Dictionary<Type, UrlData> _api_elements = new Dictionary<Type, UrlData>()
  {
    {   typeof(NwOAuth),                                    new UrlData("POST",     false,      "https://",     "/token/")                                        },
    {   typeof(NwOAuthRefresh),                             new UrlData("POST",     false,      "https://",     "/token/")                                        },
    {   typeof(NwUserCreate),                               new UrlData("POST",     false,      "https://",     "/users/")                                        },
    {   typeof(NwAliasUserData),                            new UrlData("GET",      true,       "https://",     "/users/alias/{0}")                               },
    {   typeof(NwUserData),                                 new UrlData("GET",      true,       "https://",     "/users/{0}")                                     },
    {   typeof(NwUserDataChange),                           new UrlData("PUT",      true,       "https://",     "/users/@me")                                     },
    {   typeof(NwUserMypage),                               new UrlData("GET",      true,       "https://",     "/users/@me/mypage")                              },
    {   typeof(NwUserFinishTutorial),                       new UrlData("PUT",      true,       "https://",     "/users/@me/finish_tutorial")                     },
    {   typeof(NwEquipmentDeckRecommend),                   new UrlData("GET",      true,       "https://",     "/users/@me/equipments/recommend")                },
    {   typeof(NwEquipmentSetDefault),                      new UrlData("PUT",      true,       "https://",     "/users/@me/equipments/{0}/set_default")          },
    {   typeof(NwEquipmentDeckList),                        new UrlData("GET",      true,       "https://",     "/users/@me/equipments/")                         },
    {   typeof(NwEquipmentDeckCreate),                      new UrlData("POST",     true,       "https://",     "/users/@me/equipments/")                         },
    {   typeof(NwEquipmentDeckDelete),                      new UrlData("DELETE",   true,       "https://",     "/users/@me/equipments/{0}")                      },
    {   typeof(NwEquipmentChangeDeck),                      new UrlData("PUT",      true,       "https://",     "/users/@me/equipments/{0}")                      },
    {   typeof(NwEquipmentSetDefense),                      new UrlData("PUT",      true,       "https://",     "/users/@me/equipments/{0}/set_pvp_defense")      },
    {   typeof(NwPackageStorageSend),                       new UrlData("POST",     true,       "https://",     "/users/@me/weapons/put_into_stocks")             },
    {   typeof(NwWeaponPackageSell),                        new UrlData("POST",     true,       "https://",     "/users/@me/weapons/sell")                        },
    {   typeof(NwWeaponList),                               new UrlData("GET",      true,       "https://",     "/users/@me/weapons/")                            },
    {   typeof(NwWeaponData),                               new UrlData("GET",      true,       "https://",     "/users/@me/weapons/{0}")                         },
    {   typeof(NwWeaponSell),                               new UrlData("POST",     true,       "https://",     "/users/@me/weapons/{0}/sell")                    },
    {   typeof(NwRaidEnemyData),                            new UrlData("GET",      true,       "https://",     "/enemies/{0}")                                   },
    {   typeof(NwRaidBattleAction),                         new UrlData("POST",     true,       "https://",     "/enemies/{0}/battle")                            },
    {   typeof(NwRaidEnemyLog),                             new UrlData("GET",      true,       "https://",     "/enemies/{0}/log")                               },
    {   typeof(NwRaidEnemyList),                            new UrlData("GET",      true,       "https://",     "/enemies/")                                      },
    {   typeof(NwRaidEnemyGreet),                           new UrlData("POST",     true,       "https://",     "/enemies/{0}/entrants/greet")                    },
    {   typeof(NwRaidReceiveReward),                        new UrlData("POST",     true,       "https://",     "/users/@me/treasures/{0}/receive")               },
    {   typeof(NwRaidAllReceive),                           new UrlData("POST",     true,       "https://",     "/users/@me/treasures/receive")                   },
    {   typeof(NwRaidFinish),                               new UrlData("POST",     true,       "https://",     "/enemies/{0}/battle/finish")                     },
    {   typeof(NwQuestData),                                new UrlData("GET",      true,       "https://",     "/users/@me/quests/{0}")                          },
    {   typeof(NwQuestAction),                              new UrlData("POST",     true,       "https://",     "/users/@me/quests/{0}")                          },
    {   typeof(NwQuestUnFinished),                          new UrlData("GET",      true,       "https://",     "/users/@me/quests/unfinished")                   },//未達成クエストの一覧を取得
    {   typeof(NwQuestBossData),                            new UrlData("GET",      true,       "https://",     "/users/@me/quests/{0}/quest_enemy")              },
    {   typeof(NwQuestBossAction),                          new UrlData("POST",     true,       "https://",     "/users/@me/quests/{0}/quest_enemy/battle")       },
    {   typeof(NwQuestBossFinish),                          new UrlData("POST",     true,       "https://",     "/users/@me/quests/{0}/quest_enemy/battle/finish")},
    {   typeof(NwContinentQuest),                           new UrlData("GET",      true,       "https://",     "/users/@me/sub_areas/{0}")                       },
    {   typeof(NwContinentList),                            new UrlData("GET",      true,       "https://",     "/users/@me/continents/")                         },
    {   typeof(NwMaterialList),                             new UrlData("GET",      true,       "https://",     "/users/@me/materials/")                          },
    {   typeof(NwMaterialSell),                             new UrlData("POST",     true,       "https://",     "/users/@me/materials/{0}/sell")                  },
    {   typeof(NwCompositionStrengthen),                    new UrlData("POST",     true,       "https://",     "/users/@me/weapons/{0}")                         },
    {   typeof(NwCompositionEvolution),                     new UrlData("POST",     true,       "https://",     "/users/@me/weapons/{0}")                         },
    {   typeof(NwSupplyList),                               new UrlData("GET",      true,       "https://",     "/users/@me/supplies/")                           },
    {   typeof(NwSupplyAction),                             new UrlData("POST",     true,       "https://",     "/users/@me/supplies/{0}/use")                    },
    {   typeof(NwPresentReceiveAll),                        new UrlData("POST",     true,       "https://",     "/users/@me/presents/")                           },
    {   typeof(NwPresentList),                              new UrlData("GET",      true,       "https://",     "/users/@me/presents/")                           },
    {   typeof(NwPresentReceive),                           new UrlData("PUT",      true,       "https://",     "/users/@me/presents/{0}/")                       },
    {   typeof(NwGuildMemberList),                          new UrlData("GET",      true,       "https://",     "/guilds/members/{0}")                            },
    {   typeof(NwGuildMessageEdit),                         new UrlData("PUT",      true,       "https://",     "/guilds/{0}")                                    },
    {   typeof(NwGuildMemberPurge),                         new UrlData("DELETE",   true,       "https://",     "/guilds/{0}/members/{1}")                        },
    {   typeof(NwGuildEntriesList),                         new UrlData("GET",      true,       "https://",     "/guilds/{0}/entries/")                           },
    {   typeof(NwGuildDissolve),                            new UrlData("DELETE",   true,       "https://",     "/guilds/{0}")                                    },
    {   typeof(NwGuildInvitationsList),                     new UrlData("GET",      true,       "https://",     "/guilds/{0}/invitations/")                       },
    {   typeof(NwGuildCreate),                              new UrlData("POST",     true,       "https://",     "/guilds/")                                       },
    {   typeof(NwGuildData),                                new UrlData("GET",      true,       "https://",     "/guilds/{0}")                                    },
    {   typeof(NwGuildWithdrew),                            new UrlData("DELETE",   true,       "https://",     "/guilds/{0}/members/@me")                        },
    {   typeof(NwGuildEntry),                               new UrlData("POST",     true,       "https://",     "/guilds/{0}/entries/")                           },
    {   typeof(NwGuildEntryEmploy),                         new UrlData("POST",     true,       "https://",     "/guilds/{0}/entries/{1}")                        },
    {   typeof(NwGuildEntryCancel),                         new UrlData("DELETE",   true,       "https://",     "/guilds/{0}/entries/{1}")                        },
    {   typeof(NwGuildNameEdit),                            new UrlData("PUT",      true,       "https://",     "/guilds/name/{0}")                               },
    {   typeof(NwGuildPostList),                            new UrlData("GET",      true,       "https://",     "/guilds/{0}/roles")                              },
    {   typeof(NwGuildSetPost),                             new UrlData("PUT",      true,       "https://",     "/guilds/{0}/roles/{1}")                          },
    {   typeof(NwGuildPostSetList),                         new UrlData("GET",      true,       "https://",     "/guilds/{0}/roles/{1}")                          },
    {   typeof(NwUserGuildEntriesList),                     new UrlData("GET",      true,       "https://",     "/users/@me/guild/entries/")                      },
    {   typeof(NwUserGuildInvitationsList),                 new UrlData("GET",      true,       "https://",     "/users/@me/guild/invitations/")                  },
    {   typeof(NwGuildInvite),                              new UrlData("POST",     true,       "https://",     "/guilds/{0}/invitations/{1}")                    },
    {   typeof(NwGuildInviteDecide),                        new UrlData("POST",     true,       "https://",     "/users/@me/invitations/{0}")                     },
    {   typeof(NwGuildInviteCancel),                        new UrlData("DELETE",   true,       "https://",     "/users/{0}/invitations/{1}")                     },
    {   typeof(NwJobChange),                                new UrlData("PUT",      true,       "https://",     "/users/@me/job_avatar")                          },
    {   typeof(NwJobList),                                  new UrlData("GET",      true,       "https://",     "/users/@me/jobs/")                               },
    {   typeof(NwJobDetail),                                new UrlData("GET",      true,       "https://",     "/users/@me/jobs/{0}")                            },
    {   typeof(NwShopList),                                 new UrlData("GET",      true,       "https://",     "/shops/items/")                                  },
    {   typeof(NwShopBuy),                                  new UrlData("POST",     true,       "https://",     "/shops/items/{0}/buy")                           },
    {   typeof(NwGreetList),                                new UrlData("GET",      true,       "https://",     "/users/{0}/greets/")                             },
    {   typeof(NwGreetDelete),                              new UrlData("DELETE",   true,       "https://",     "/users/{0}/greets/{1}")                          },
    {   typeof(NwGreetAction),                              new UrlData("POST",     true,       "https://",     "/users/{0}/greets/")                             },
    {   typeof(NwFavoritesDelete),                          new UrlData("DELETE",   true,       "https://",     "/users/@me/favorites/{0}")                       },
    {   typeof(NwFavoritesRegist),                          new UrlData("POST",     true,       "https://",     "/users/@me/favorites/{0}")                       },
    {   typeof(NwFavoritesList),                            new UrlData("GET",      true,       "https://",     "/users/{0}/favorites/")                          },
    {   typeof(NwProductIdList),                            new UrlData("GET",      true,       "https://",     "/ios/")                                          },
    {   typeof(NwReceiptSend),                              new UrlData("POST",     true,       "https://",     "/ios/purchase")                                  },
    {   typeof(NwProductIdListForAndroid),                  new UrlData("GET",      true,       "https://",     "/android/")                                      },
    {   typeof(NwPurchaseStartForAndroid),                  new UrlData("POST",     true,       "https://",     "/android/purchase/start")                        },
    {   typeof(NwReceiptSendForAndroid),                    new UrlData("POST",     true,       "https://",     "/android/purchase/finish")                       },
    {   typeof(NwAwardList),                                new UrlData("GET",      true,       "https://",     "/users/{0}/awards/")                             },
    {   typeof(NwAwardChange),                              new UrlData("PUT",      true,       "https://",     "/users/@me/awards/")                             },
    {   typeof(NwGachaAction),                              new UrlData("POST",     true,       "https://",     "/gachas/{0}/draw")                               },
    {   typeof(NwNakamapData),                              new UrlData("GET",      true,       "https://",     "/nakamap/@me/sign_up/pre")                       },
    {   typeof(NwPushRegist),                               new UrlData("POST",     true,       "https://",     "/push_notifications/@me/{0}/")                   },
    {   typeof(NwPushSettings),                             new UrlData("PUT",      true,       "https://",     "/push_notifications/@me/{0}/configuration")      },
    {   typeof(NwSearchUser),                               new UrlData("POST",     true,       "https://",     "/searches/")                                     },
    {   typeof(NwLoginBonusReceive),                        new UrlData("POST",     true,       "https://",     "/users/@me/login_bonuses/receive")               },
    {   typeof(NwInvitationsRegist),                        new UrlData("POST",     true,       "https://",     "/invitations/")                                  },
    {   typeof(NwConfiguration),                            new UrlData("GET",      true,       "https://",     "/configurations/")                               },
    
      //倉庫
    {   typeof(NwStorageList),                              new UrlData("GET",      true,       "https://",     "/users/@me/stocks/weapons/")                     },
    {   typeof(NwStorageTake),                              new UrlData("POST",     true,       "https://",     "/users/@me/stocks/weapons/take_out")             },
    
      // PvP
    {   typeof(NwPvPList),                                  new UrlData("GET",      true,       "https://",     "/users/@me/pvp/")                                },
    {   typeof(NwPvPData),                                  new UrlData("GET",      true,       "https://",     "/users/{0}/pvp/battle/{1}")                      },
    {   typeof(NwPvPAction),                                new UrlData("POST",     true,       "https://",     "/users/{0}/pvp/battle/")                         },
    {   typeof(NwPvPFinish),                                new UrlData("POST",     true,       "https://",     "/users/{0}/pvp/battle/finish")                   },
    
    {   typeof(NwStoryData),                                new UrlData("GET",      true,       "https://",     "/users/@me/sub_areas/{0}/stories/{1}")           },
    {   typeof(NwStoryFinish),                              new UrlData("PUT",      true,       "https://",     "/users/@me/sub_areas/{0}/stories/{1}/read")      },
  };

  /// <summary>
  /// Returns a copy of the row for type. A type missing from the table throws KeyNotFoundException
  /// from the indexer.
  /// </summary>
  public UrlData getData(Type type)
  {
    return _api_elements[type];
  }

  /// <summary>
  /// One command component per table key, filled in Awake. registCmd, connect, failedLogic and the
  /// getters all read from it, and no shown method adds entries later.
  /// </summary>
  Dictionary<Type, Component> _nwcmds;

  /// <summary>
  /// Set in Awake. It stays null until this component has woken, so callers that reach the manager
  /// through it must run after that.
  /// </summary>
  static public NetworkManager instance { get; private set; }

  void Awake()
  {
    instance = this;

    _nwcmds = new Dictionary<Type, Component>();
    // One AddComponent call per table row, so every command component lives on the same GameObject
    // as the manager. The source is a dictionary, so no type can be added twice.
    foreach (KeyValuePair<Type, UrlData> ele in _api_elements)
    {
      _nwcmds.Add(ele.Key, gameObject.AddComponent(ele.Key));
    }

    // Starting state: no error, nothing in flight and an empty queue. registCmd must not run
    // before this, because _request_cmds stays null until here.
    _error_status = NetworkError.NO_ERROR;
    is_connecting = false;
    _request_cmds = new ArrayList();
  }

  /// <summary>
  /// Queues a command type, creates the loading indicator when the command asks for one, and starts
  /// the connect coroutine when this type is the only entry. The indicator created here is released
  /// by connect after parse, or by forceBreak on failure, in both cases only if isShowIndicator is
  /// still true then.
  /// </summary>
  public void registCmd(Type cmdType)
  {
    // Token, refresh and configuration commands jump ahead of waiting work. For example, with a
    // queue of [NwShopList, NwUserData], a new NwOAuth makes it [NwOAuth, NwShopList, NwUserData].
    // Every other type goes to the back. No duplicate check is made, so a type that is queued
    // twice runs twice through the same component.
    if( cmdType == typeof(NwOAuthRefresh) || cmdType == typeof(NwOAuth) || cmdType == typeof(NwConfiguration))
    {
      _request_cmds.Insert(0, cmdType);
    }
    else
    {
      _request_cmds.Add(cmdType);
    }
    // The indexer throws for a type missing from the table. The cast throws InvalidCastException
    // if the component does not derive from NwCmdBase.
    NwCmdBase nwcmd_com = (NwCmdBase)_nwcmds[cmdType];

    if (nwcmd_com.isShowIndicator())
    {
      IndicatorManager.instance.create();
    }

    // A count of exactly 1 means nothing else is queued to carry a running pass, so one is started
    // here. When more entries are present, connect restarts itself at the end of each pass to
    // reach them.
    if (_request_cmds.Count == 1)
    {
      StartCoroutine(connect());
    }
  }

  /// <summary>
  /// Ends the current pass without parsing. It clears is_connecting and releases the indicator that
  /// registCmd created for the executing command. The queue is not touched here; failedLogic clears
  /// it before calling this.
  /// </summary>
  private void forceBreak()
  {
    is_connecting = false;

    if (_exec_cmd.isShowIndicator())
    {
      IndicatorManager.instance.release();
    }
  }

  /// <summary>
  /// Per-attempt countdown in seconds, reduced by Time.deltaTime each frame while a send is
  /// pending.
  /// </summary>
  private float _timeout_seconds;

  /// <summary>
  /// Countdown in seconds for waiting until isConnected is true, reduced by Time.deltaTime each
  /// frame.
  /// </summary>
  private float _wait_connect_seconds;

  /// <summary>
  /// True from the start of a connect pass until parse has finished or a failure path clears it. A
  /// second connect coroutine waits on this at its top.
  /// </summary>
  public bool is_connecting { get; private set; }

  /// <summary>
  /// Request for the executing command. makeWWW rebuilds it for each attempt, and checkReachServer
  /// and parse read its response after the send loop ends.
  /// </summary>
  private HTTP.Request _request_www;
  
  /// <summary>
  /// Handles the head of the queue, then starts itself again while entries remain, so commands run
  /// one after another. Tutorial and local commands skip the network and are answered from
  /// Resources text in parse. Network commands go through three stages: a wait of up to
  /// NwConfig.WAIT_CONNECTING seconds for connectivity, a send with a per-attempt timeout of
  /// NwConfig.TIMEOUT_SECONDS, and up to NwConfig.RETRY_COUNT sends while doRetryServer allows. A
  /// failure at any stage calls failedLogic and ends the coroutine without reaching parse.
  /// </summary>
  public IEnumerator connect()
  {
    // A pass that starts while another is still busy waits here frame by frame, so it does not
    // send in parallel.
    while (is_connecting)
    {
      yield return new WaitForEndOfFrame();
    }
    is_connecting = true;

    // The queue can be empty here when failedLogic has cleared it after this coroutine was
    // started; the pass then simply ends.
    if (_request_cmds.Count <= 0)
    {
      is_connecting = false;
      yield break;
    }

    // The executing command is read from index 0. It stays in the queue until parse removes it or
    // failedLogic clears the queue.
    _exec_cmd = (NwCmdBase)_nwcmds[(Type)_request_cmds[0]];

    if (!_exec_cmd.isTutorial() && !_exec_cmd.isLocal())
    {
      makeWWW();

      // Counted down by each frame's deltaTime. For example, if WAIT_CONNECTING were 5, at 60 fps
      // the wait would last about 300 frames before NO_CONNECT is reported.
      _wait_connect_seconds = NwConfig.WAIT_CONNECTING;
      while (!isConnected())
      {
        _wait_connect_seconds -= Time.deltaTime;

        if (_wait_connect_seconds < 0.0f)
        {
          LHDebug.Log("> Not Connected");
          failedLogic(NetworkError.NO_CONNECT);
          yield break;
        }

        yield return 0;
      }

      // The counter drops before each send, so Send runs at most RETRY_COUNT times. With 3,
      // attempts happen at counter 2, 1 and 0. After the third attempt the retry_counter <= 0
      // check ends the loop even if doRetryServer asks for another.
      int retry_counter = NwConfig.RETRY_COUNT;
      while (0 < retry_counter)
      {
        retry_counter--;

        _request_www.Send();

        // The timeout restarts for every attempt, so the total wait can reach RETRY_COUNT times
        // TIMEOUT_SECONDS.
        _timeout_seconds = NwConfig.TIMEOUT_SECONDS;
        while (!_request_www.isDone)
        {
          _timeout_seconds -= Time.deltaTime;
          if (_timeout_seconds < 0.0f)
          {
            // A lapse while offline reports FAILED_RECEIVE, and a lapse while still online reports
            // TIMEOUT. Either one gives up the remaining retries.
            if (!isConnected())
            {
              failedLogic(NetworkError.FAILED_RECEIVE);
              LHDebug.Log("> FailedReceive");
              yield break;
            }

            failedLogic(NetworkError.TIMEOUT);
            LHDebug.Log("> TimeOut");
            yield break;
          }

          yield return 0;
        }

        if (!doRetryServer() || retry_counter <= 0)
        {
          break;
        }
        
        LHDebug.Log("> Retry");
        // A new request object is built for the retry rather than sending the old one again.
        // makeWWW also calls the command's startConnect again.
        makeWWW();

        yield return 0;
      }

      // Runs after the last attempt. A transport exception or a 411 status has already gone to
      // failedLogic inside checkReachServer, and the pass ends here without parsing.
      if (!checkReachServer())
      {
        forceBreak();
        yield break;
      }

      LHDebug.Log(_request_www.response.Text);
    }
    else
    {
      // Tutorial and local commands still yield once, so their result is delivered on a later
      // frame, as network results are.
      yield return 0;
    }

    parse();

    // is_connecting is cleared only after parse, so any connect coroutine started while parse ran
    // waits at the top until this point.
    is_connecting = false;
    if (_exec_cmd.isShowIndicator())
    {
      IndicatorManager.instance.release();
    }
    _exec_cmd.resetHideIndicator();

    // Continues with whatever is now at the head, which can be a command that registCmd placed at
    // the front during this pass.
    if (_request_cmds.Count > 0)
    {
      StartCoroutine(connect());
    }
  }

  /// <summary>
  /// Builds the HTTP request from the executing command, which supplies the URL, verb and form. A
  /// GET request is created without the form, and any other verb sends the form as the body. The
  /// Bearer header takes NwConfig.access_token as it stands at build time, so each rebuild picks up
  /// the current token. User-Agent is set on every request, and the command's startConnect is
  /// called once per build.
  /// </summary>
  private void makeWWW()
  {
    _request_www = null;
    string url = _exec_cmd.getRequestUrl();
    string method = _exec_cmd.getRequestMethod();

    WWWForm request_form = _exec_cmd.getRequestForm();
    if (_exec_cmd.getRequestType() != NwCmdBase.RequestType.GET)
    {
      _request_www = new HTTP.Request(method, url, request_form);
    }
    else
    {
      _request_www = new HTTP.Request(method, url);
    }
  
    LHDebug.Log("CMD[" + _exec_cmd.GetType().ToString() +"]");
    LHDebug.Log(method + ":" + url);

    if (_exec_cmd.useOAuth())
    {
      _request_www.SetHeader("Authorization", "Bearer " + NwConfig.access_token);
    }

    _request_www.SetHeader("User-Agent", NwConfig.user_agent);
    LHDebug.Log(NwConfig.user_agent);
    _exec_cmd.startConnect();
  }

  /// <summary>
  /// Aborts the whole queue after an error. Every queued command except the executing one has its
  /// callback and hide-indicator setting reset, so those commands get no reply. The queue is then
  /// cleared, including the executing command. The dialog shown depends on error. The connection
  /// errors pass the executing command's delegate through the dialog's action, and the default
  /// branch calls it at once. The other dialog cases pass null, so the delegate is not called from
  /// this method.
  /// </summary>
  private void failedLogic(NetworkError error)
  {
    _error_status = error;
    foreach (Type value in _request_cmds)
    {
      NwCmdBase nwcmd_com = (NwCmdBase)_nwcmds[value];
      if (nwcmd_com == _exec_cmd)
      {
        continue;
      }
      nwcmd_com.resetCallBack();
      nwcmd_com.resetHideIndicator();
    }

    _request_cmds.Clear();

    switch (error)
    {
      case NetworkError.MAINTENANCE:
        AssertManager.instance.setAssertType(AssertManager.AssertType.ERROR_MAINTENANCE, null);
        break;

      case NetworkError.NEED_VERSION_UP:
        AssertManager.instance.setAssertType(AssertManager.AssertType.ERROR_CLIENT_UPDATE, null);
        break;

      case NetworkError.SERVER_ERROR:
        AssertManager.instance.setAssertType(AssertManager.AssertType.ERROR_SERVER, null);
        break;

      case NetworkError.CRITICAL:
        AssertManager.instance.setAssertType(AssertManager.AssertType.ERROR_CLIENT_CRITICAL, null);
        break;

      case NetworkError.NO_CONNECT:
      case NetworkError.TIMEOUT:
      case NetworkError.FAILED_RECEIVE:
        // Gacha draws and shop purchases get their own dialog on connection failures. The types
        // are compared exactly, so a subclass of either would take the general branch.
        if (typeof(NwGachaAction) == _exec_cmd.GetType() || typeof(NwShopBuy) == _exec_cmd.GetType())
        {
          AssertManager.instance.setAssertType(AssertManager.AssertType.ERROR_PURCHASE_CONNECT_FAILD,
           () => {
             			_exec_cmd.callDelegate(error);

          });
        }
        else
        {
          AssertManager.instance.setAssertType(AssertManager.AssertType.ERROR_CONNECT_FAILED,
           () => {
             _exec_cmd.callDelegate(error);
          });
        }
        break;

      case NetworkError.INVALID_REQUEST:
        AssertManager.instance.setAssertType(AssertManager.AssertType.ERROR_INVALID_REQUEST, null);
        break;

      // INCONSISTENT lands here and shows no dialog; the executing command's delegate receives the
      // error straight away.
      default:
        _exec_cmd.callDelegate(error);
        break;
    }

    is_connecting = false;
    forceBreak();
  }

  /// <summary>
  /// Gathers the authenticate header, body and status, either from the finished request or, for
  /// tutorial and local commands, from Resources text with status 200 and an empty header. The
  /// command then parses them and returns a verdict. Success removes the command from the queue and
  /// calls its delegate with NO_ERROR. Plain errors are mapped to a NetworkError and sent to
  /// failedLogic. OAuth and config-version verdicts start NwOAuthRefresh, NwOAuth or
  /// NwConfiguration and leave the queue for connect to continue.
  /// </summary>
  private void parse()
  {
    string authenticate;
    string result;
    int status;
    if (!_exec_cmd.isTutorial() && !_exec_cmd.isLocal())
    {
      authenticate = _request_www.response.GetHeader("WWW-Authenticate");
      result = _request_www.response.Text;
      status = _request_www.response.status;

      LHDebug.Log(authenticate);
    }
    else
    {
      authenticate = string.Empty;
      // isLocal is checked first, so a command that reports both local and tutorial reads from
      // DebugData, not from _Tutorial.
      result = _exec_cmd.isLocal() ? makeLocalData() : makeTutorialData();
      status = 200;
    }

    LHDebug.Log(">>STATUS: " + status);
    NwCmdBase.ParseError parse_error = _exec_cmd.parse(authenticate, result, status);
    LHDebug.Log(">>ERROR: " + parse_error);
    switch (parse_error)
    {
      case NwCmdBase.ParseError.NO_ERROR:
        _request_cmds.RemoveAt(0);
        _error_status = NetworkError.NO_ERROR;
        _exec_cmd.callDelegate(NetworkError.NO_ERROR);
        break;

      case NwCmdBase.ParseError.PARSE_ERROR:
        // A reply the command could not parse is treated as a critical client error.
        failedLogic(NetworkError.CRITICAL);
        break;

      case NwCmdBase.ParseError.INVALID_REQUEST:
        failedLogic(NetworkError.INVALID_REQUEST);
        break;
      case NwCmdBase.ParseError.INCONSISTENT:
        failedLogic(NetworkError.INCONSISTENT);
        break;
      case NwCmdBase.ParseError.MAINTENANCE:
        failedLogic(NetworkError.MAINTENANCE);
        break;
      case NwCmdBase.ParseError.UNSUPPORTED_APP_VERSION:
        failedLogic(NetworkError.NEED_VERSION_UP);
        break;

      // The expired command stays in the queue and its delegate is not called here. _error_status
      // is set to INVALID_REQUEST even though no dialog is shown.
      case NwCmdBase.ParseError.OAUTH_EXPIRED:
        {
          NwOAuthRefresh nw_oauth_refresh = getNwOAuthRefresh();
          _error_status = NetworkError.INVALID_REQUEST;
          nw_oauth_refresh.execCmd();
        }
        break;
      case NwCmdBase.ParseError.OAUTH_INVALID_TOKEN:
        {
          // Starts a full NwOAuth with null arguments. As with the expired case, the command that
          // got this verdict stays queued.
          NwOAuth nw_oauth = getNwOAuth();
          _error_status = NetworkError.INVALID_REQUEST;
          nw_oauth.execCmd(null, null);
        }
        break;
      case NwCmdBase.ParseError.OAUTH_REFRESH_FAILED:
        {
          // Unlike the two cases above, the parsed command is taken off the queue before NwOAuth
          // starts.
          _request_cmds.RemoveAt(0);

          NwOAuth nw_oauth = getNwOAuth();
          _error_status = NetworkError.INVALID_REQUEST;
          nw_oauth.execCmd(null, null);
        }
        break;

      case NwCmdBase.ParseError.UNSUPPORTED_CONFIG_VERSION:
        // A configuration-version mismatch starts NwConfiguration, and the parsed command stays
        // queued.
        NwConfiguration nw_cfg = getNwConfiguration();
        _error_status = NetworkError.INVALID_REQUEST;
        nw_cfg.execCmd();
        break;

      case NwCmdBase.ParseError.SERVER_ERROR:
        failedLogic(NetworkError.SERVER_ERROR);
        break;
    }
  }

  /// <summary>
  /// Allows another send only when the request recorded an LHException of type CAN_NOT_WRITE and
  /// the device still counts as connected. Any other outcome, including success, ends the retry
  /// loop in connect.
  /// </summary>
  private bool doRetryServer()
  {
    bool is_retry = false;

    if (_request_www.lh_exception != null && _request_www.lh_exception.type == LHException.LHExceptionType.CAN_NOT_WRITE && isConnected())
    {
      is_retry = true;
    }

    return is_retry;
  }

  /// <summary>
  /// Calls failedLogic with NO_CONNECT and returns false when the request holds an exception or the
  /// server replied 411 (Length Required). The || short-circuits, so response.status is read only
  /// when there was no exception. The caller must stop the pass on false.
  /// </summary>
  private bool checkReachServer()
  {
    bool can_connect = true;

    if (_request_www.exception != null || _request_www.response.status == 411)
    {
      failedLogic(NetworkError.NO_CONNECT);
      can_connect = false;
    }

    return can_connect;
  }

  /// <summary>
  /// Connected needs both conditions: the OS reports some reachability, and
  /// GameController.is_connect is true. Either one alone is not enough.
  /// </summary>
  private bool isConnected()
  {
    return (Application.internetReachability != NetworkReachability.NotReachable) && GameController.is_connect;
  }

  /// <summary>
  /// Builds a per-step resource name and advances TutorialManager.cur_cmd_id, so each tutorial
  /// command call reads the next numbered file. For example, cur_cmd_id 7, select_job_id 2 and an
  /// NwQuestAction declared without a namespace give _Tutorial/t007_2_NwQuestAction and leave
  /// cur_cmd_id at 8. D3 pads to at least three digits, so 1000 prints as 1000.
  /// </summary>
  private string makeTutorialData()
  {
    string command_name = string.Format("t{0:D3}_{1}_{2}", TutorialManager.cur_cmd_id++, TutorialManager.select_job_id, _exec_cmd.GetType());
    return getResourcesData(string.Format("_Tutorial/{0}", command_name));
  }

  /// <summary>
  /// Reads DebugData followed by the command's type name. No counter is involved, so repeated calls
  /// return the same text.
  /// </summary>
  private string makeLocalData()
  {
    return getResourcesData(string.Format("DebugData/{0}", _exec_cmd.GetType()));
  }

  /// <summary>
  /// Loads a TextAsset from a Resources folder by a path without extension; the .txt in the log
  /// lines is only text. A missing or non-text asset yields a JSON body whose error is
  /// invalid_request, so the command's own parse still receives a string and decides the verdict.
  /// </summary>
  private string getResourcesData(string path)
  {
    string data = string.Empty;

    TextAsset tex_asset = Resources.Load(path) as TextAsset;
    if (tex_asset != null)
    {
      LHDebug.Log(string.Format(">> Load Complete: {0}.txt", path));
      LHDebug.Log(tex_asset.text);
      data = tex_asset.text;
    }
    else
    {
      LHDebug.Log(string.Format(">> Load Error: {0}.txt", path));
      data = "{\"error\":\"invalid_request\"}";
    }
    return data;
  }
  #region Command 
  /// <summary>
  /// Each typed getter returns the single component that Awake created for its type. The indexer
  /// throws KeyNotFoundException for a type absent from _api_elements. The cast matches because
  /// AddComponent was given that same type. parse uses this getter for the invalid-token and
  /// refresh-failed cases.
  /// </summary>
  public NwOAuth getNwOAuth()
  {
    return (NwOAuth)_nwcmds[typeof(NwOAuth)];
  }

  /// <summary>
  /// OAuthアクセストークン更新API
  /// </summary>
  public NwOAuthRefresh getNwOAuthRefresh()
  {
    return (NwOAuthRefresh)_nwcmds[typeof(NwOAuthRefresh)];
  }

  public NwAliasUserData getNwAliasUserData()
  {
    return (NwAliasUserData)_nwcmds[typeof(NwAliasUserData)];
  }

  public NwUserData getNwUserData()
  {
    return (NwUserData)_nwcmds[typeof(NwUserData)];
  }

  public NwUserCreate getNwUserCreate()
  {
    return (NwUserCreate)_nwcmds[typeof(NwUserCreate)];
  }

  public NwUserDataChange getNwUserDataChange()
  {
    return (NwUserDataChange)_nwcmds[typeof(NwUserDataChange)];
  }

  public NwUserMypage getNwUserMypage()
  {
    return (NwUserMypage)_nwcmds[typeof(NwUserMypage)];
  }

  public NwUserFinishTutorial getNwUserFinishTutorial()
  {
    return (NwUserFinishTutorial)_nwcmds[typeof(NwUserFinishTutorial)];
  }

  public NwEquipmentDeckRecommend getNwEquipmentDeckRecommend()
  {
    return (NwEquipmentDeckRecommend)_nwcmds[typeof(NwEquipmentDeckRecommend)];
  }

  public NwEquipmentDeckList getNwEquipmentDeckList()
  {
    return (NwEquipmentDeckList)_nwcmds[typeof(NwEquipmentDeckList)];
  }

  public NwEquipmentDeckCreate getNwEquipmentDeckCreate()
  {
    return (NwEquipmentDeckCreate)_nwcmds[typeof(NwEquipmentDeckCreate)];
  }

  public NwEquipmentDeckDelete getNwEquipmentDeckDelete()
  {
    return (NwEquipmentDeckDelete)_nwcmds[typeof(NwEquipmentDeckDelete)];
  }

  public NwEquipmentChangeDeck getNwEquipmentChangeDeck()
  {
    return (NwEquipmentChangeDeck)_nwcmds[typeof(NwEquipmentChangeDeck)];
  }

  public NwEquipmentSetDefault getNwEquipmentSetDefault()
  {
    return (NwEquipmentSetDefault)_nwcmds[typeof(NwEquipmentSetDefault)];
  }

  public NwEquipmentSetDefense getNwEquipmentSetDefense()
  {
    return (NwEquipmentSetDefense)_nwcmds[typeof(NwEquipmentSetDefense)];
  }

  public NwPackageStorageSend getNwPackageStorageSend()
  {
    return (NwPackageStorageSend)_nwcmds[typeof(NwPackageStorageSend)];
  }

  public NwWeaponPackageSell getNwWeaponPackageSell()
  {
    return (NwWeaponPackageSell)_nwcmds[typeof(NwWeaponPackageSell)];
  }

  public NwWeaponList getNwWeaponList()
  {
    return (NwWeaponList)_nwcmds[typeof(NwWeaponList)];
  }

  public NwWeaponData getNwWeaponData()
  {
    return (NwWeaponData)_nwcmds[typeof(NwWeaponData)];
  }

  public NwWeaponSell getNwWeaponSell()
  {
    return (NwWeaponSell)_nwcmds[typeof(NwWeaponSell)];
  }

  public NwRaidEnemyLog getNwRaidEnemyLog()
  {
    return (NwRaidEnemyLog)_nwcmds[typeof(NwRaidEnemyLog)];
  }

  public NwRaidBattleAction getNwRaidBattleAction()
  {
    return (NwRaidBattleAction)_nwcmds[typeof(NwRaidBattleAction)];
  }

  public NwRaidEnemyData getNwRaidEnemyData()
  {
    return (NwRaidEnemyData)_nwcmds[typeof(NwRaidEnemyData)];
  }

  public NwRaidEnemyList getNwRaidEnemyList()
  {
    return (NwRaidEnemyList)_nwcmds[typeof(NwRaidEnemyList)];
  }

  public NwRaidEnemyGreet getNwRaidEnemyGreet()
  {
    return (NwRaidEnemyGreet)_nwcmds[typeof(NwRaidEnemyGreet)];
  }

  public NwRaidReceiveReward getNwRaidReceiveReward()
  {
    return (NwRaidReceiveReward)_nwcmds[typeof(NwRaidReceiveReward)];
  }

  public NwRaidAllReceive getNwRaidAllReceive()
  {
    return (NwRaidAllReceive)_nwcmds[typeof(NwRaidAllReceive)];
  }

  public NwRaidFinish getNwRaidFinish()
  {
    return (NwRaidFinish)_nwcmds[typeof(NwRaidFinish)];
  }

  public NwQuestData getNwQuestData()
  {
    return (NwQuestData)_nwcmds[typeof(NwQuestData)];
  }

  public NwQuestAction getNwQuestAction()
  {
    return (NwQuestAction)_nwcmds[typeof(NwQuestAction)];
  }

  public NwQuestUnFinished getNwQuestUnFinished()
  {
    return (NwQuestUnFinished)_nwcmds[typeof(NwQuestUnFinished)];
  }

  public NwQuestBossData getNwQuestBossData()
  {
    return (NwQuestBossData)_nwcmds[typeof(NwQuestBossData)];
  }

  public NwQuestBossAction getNwQuestBossAction()
  {
    return (NwQuestBossAction)_nwcmds[typeof(NwQuestBossAction)];
  }

  public NwQuestBossFinish getNwQuestBossFinish()
  {
    return (NwQuestBossFinish)_nwcmds[typeof(NwQuestBossFinish)];
  }

  public NwContinentQuest getNwContinentQuest()
  {
    return (NwContinentQuest)_nwcmds[typeof(NwContinentQuest)];
  }

  public NwContinentList getNwContinentList()
  {
    return (NwContinentList)_nwcmds[typeof(NwContinentList)];
  }

  public NwMaterialList getNwMaterialList()
  {
    return (NwMaterialList)_nwcmds[typeof(NwMaterialList)];
  }

  public NwMaterialSell getNwMaterialSell()
  {
    return (NwMaterialSell)_nwcmds[typeof(NwMaterialSell)];
  }

  public NwCompositionEvolution getNwCompositionEvolution()
  {
    return (NwCompositionEvolution)_nwcmds[typeof(NwCompositionEvolution)];
  }

  public NwCompositionStrengthen getNwCompositionStrengthen()
  {
    return (NwCompositionStrengthen)_nwcmds[typeof(NwCompositionStrengthen)];
  }

  public NwSupplyList getNwSupplyList()
  {
    return (NwSupplyList)_nwcmds[typeof(NwSupplyList)];
  }

  public NwSupplyAction getNwSupplyAction()
  {
    return (NwSupplyAction)_nwcmds[typeof(NwSupplyAction)];
  }

  public NwPresentReceiveAll getNwPresentRecieveAll()
  {
    return (NwPresentReceiveAll)_nwcmds[typeof(NwPresentReceiveAll)];
  }

  public NwPresentList getNwPresentList()
  {
    return (NwPresentList)_nwcmds[typeof(NwPresentList)];
  }

  public NwPresentReceive getNwPresentRecieve()
  {
    return (NwPresentReceive)_nwcmds[typeof(NwPresentReceive)];
  }

  public NwGuildMemberList getNwGuildMemberList()
  {
    return (NwGuildMemberList)_nwcmds[typeof(NwGuildMemberList)];
  }

  public NwGuildMessageEdit getNwGuildMessageEdit()
  {
    return (NwGuildMessageEdit)_nwcmds[typeof(NwGuildMessageEdit)];
  }

  public NwGuildMemberPurge getNwGuildmemberPurge()
  {
    return (NwGuildMemberPurge)_nwcmds[typeof(NwGuildMemberPurge)];
  }

  public NwGuildEntriesList getNwGuildEntriesList()
  {
    return (NwGuildEntriesList)_nwcmds[typeof(NwGuildEntriesList)];
  }

  public NwGuildDissolve getNwGuildDissolve()
  {
    return (NwGuildDissolve)_nwcmds[typeof(NwGuildDissolve)];
  }

  public NwGuildInvitationsList getNwGuildInvitationsList()
  {
    return (NwGuildInvitationsList)_nwcmds[typeof(NwGuildInvitationsList)];
  }

  public NwGuildCreate getNwGuildCreate()
  {
    return (NwGuildCreate)_nwcmds[typeof(NwGuildCreate)];
  }

  public NwGuildData getNwGuildData()
  {
    return (NwGuildData)_nwcmds[typeof(NwGuildData)];
  }

  public NwGuildWithdrew getNwGuildWithdrew()
  {
    return (NwGuildWithdrew)_nwcmds[typeof(NwGuildWithdrew)];
  }

  public NwUserGuildEntriesList getNwUserGuildEntriesList()
  {
    return (NwUserGuildEntriesList)_nwcmds[typeof(NwUserGuildEntriesList)];
  }

  public NwUserGuildInvitationsList getNwUserGuildInvitationsList()
  {
    return (NwUserGuildInvitationsList)_nwcmds[typeof(NwUserGuildInvitationsList)];
  }

  public NwGuildEntry getNwGuildEntry()
  {
    return (NwGuildEntry)_nwcmds[typeof(NwGuildEntry)];
  }

  public NwGuildEntryEmploy getNwGuildEntryEmploy()
  {
    return (NwGuildEntryEmploy)_nwcmds[typeof(NwGuildEntryEmploy)];
  }

  public NwGuildEntryCancel getNwGuildEntryCancel()
  {
    return (NwGuildEntryCancel)_nwcmds[typeof(NwGuildEntryCancel)];
  }

  public NwGuildNameEdit getNwGuildNameEdit()
  {
    return (NwGuildNameEdit)_nwcmds[typeof(NwGuildNameEdit)];
  }

  public NwGuildPostList getNwGuildPostList()
  {
    return (NwGuildPostList)_nwcmds[typeof(NwGuildPostList)];
  }

  public NwGuildSetPost getNwGuildSetPost()
  {
    return (NwGuildSetPost)_nwcmds[typeof(NwGuildSetPost)];
  }

  public NwGuildPostSetList getNwGuildPostSetList()
  {
    return (NwGuildPostSetList)_nwcmds[typeof(NwGuildPostSetList)];
  }

  public NwGuildInvite getNwGuildInvite()
  {
    return (NwGuildInvite)_nwcmds[typeof(NwGuildInvite)];
  }

  public NwGuildInviteDecide getNwGuildInviteDecide()
  {
    return (NwGuildInviteDecide)_nwcmds[typeof(NwGuildInviteDecide)];
  }

  public NwGuildInviteCancel getNwGuildInviteCancel()
  {
    return (NwGuildInviteCancel)_nwcmds[typeof(NwGuildInviteCancel)];
  }

  public NwJobChange getNwJobChange()
  {
    return (NwJobChange)_nwcmds[typeof(NwJobChange)];
  }

  public NwJobList getNwJobList()
  {
    return (NwJobList)_nwcmds[typeof(NwJobList)];
  }

  public NwJobDetail getNwJobDetail()
  {
    return (NwJobDetail)_nwcmds[typeof(NwJobDetail)];
  }

  public NwShopList getNwShopList()
  {
    return (NwShopList)_nwcmds[typeof(NwShopList)];
  }

  public NwShopBuy getNwShopBuy()
  {
    return (NwShopBuy)_nwcmds[typeof(NwShopBuy)];
  }

  public NwGreetList getNwGreetList()
  {
    return (NwGreetList)_nwcmds[typeof(NwGreetList)];
  }

  public NwGreetDelete getNwGreetDelete()
  {
    return (NwGreetDelete)_nwcmds[typeof(NwGreetDelete)];
  }

  public NwGreetAction getNwGreetAction()
  {
    return (NwGreetAction)_nwcmds[typeof(NwGreetAction)];
  }

  public NwFavoritesDelete getNwFavoritesDelete()
  {
    return (NwFavoritesDelete)_nwcmds[typeof(NwFavoritesDelete)];
  }

  public NwFavoritesRegist getNwFavoritesRegist()
  {
    return (NwFavoritesRegist)_nwcmds[typeof(NwFavoritesRegist)];
  }

  public NwFavoritesList getNwFavoritesList()
  {
    return (NwFavoritesList)_nwcmds[typeof(NwFavoritesList)];
  }

  public NwProductIdList getNwProductList()
  {
    return (NwProductIdList)_nwcmds[typeof(NwProductIdList)];
  }

 public NwReceiptSend getNwReceiptSend()
  {
    return (NwReceiptSend)_nwcmds[typeof(NwReceiptSend)];
  }

  public NwProductIdListForAndroid getNwProductListForAndroid()
  {
	  return (NwProductIdListForAndroid)_nwcmds[typeof(NwProductIdListForAndroid)];
  }

  public NwPurchaseStartForAndroid getNwPurchaseStartForAndroid()
  {
	  return (NwPurchaseStartForAndroid)_nwcmds[typeof(NwPurchaseStartForAndroid)];
  }

  public NwReceiptSendForAndroid getNwReceiptSendForAndroid()
  {
	  return (NwReceiptSendForAndroid)_nwcmds[typeof(NwReceiptSendForAndroid)];
  }

  public NwAwardList getNwAwardList()
  {
    return (NwAwardList)_nwcmds[typeof(NwAwardList)];
  }

	public NwAwardChange getNwAwardChange()
	{
	  return (NwAwardChange)_nwcmds[typeof(NwAwardChange)];
	}

  public NwGachaAction getNwGachaAction()
  {
    return (NwGachaAction)_nwcmds[typeof(NwGachaAction)];
  }

  public NwNakamapData getNakamapData()
  {
    return (NwNakamapData)_nwcmds[typeof(NwNakamapData)];
  }

  public NwPushRegist getNwPushRegist()
  {
     return (NwPushRegist)_nwcmds[typeof(NwPushRegist)];    
  }

  public NwPushSettings getNwPushSettings()
  {
     return (NwPushSettings)_nwcmds[typeof(NwPushSettings)];
  }

  public NwSearchUser getNwSearchUser()
  {
    return (NwSearchUser) _nwcmds[typeof(NwSearchUser)];
  }

  public NwLoginBonusReceive getNwLoginBonusReceive()
  {
    return (NwLoginBonusReceive)_nwcmds[typeof(NwLoginBonusReceive)];
  }
  public NwInvitationsRegist getNwInvitationsRegist()
  {
    return (NwInvitationsRegist)_nwcmds[typeof(NwInvitationsRegist)];
  }

  /// <summary>
  /// parse uses this getter on UNSUPPORTED_CONFIG_VERSION, and registCmd places this type at the
  /// front of the queue.
  /// </summary>
  public NwConfiguration getNwConfiguration() {
    return (NwConfiguration)_nwcmds[typeof(NwConfiguration)];
  }

  public NwStorageList getNwStorageList() {
    return (NwStorageList)_nwcmds[typeof(NwStorageList)];
  }
  public NwStorageTake getNwStorageTake() {
    return (NwStorageTake)_nwcmds[typeof(NwStorageTake)];
  }

  public NwPvPList getNwPvPList(){
    return (NwPvPList)_nwcmds[typeof(NwPvPList)];
  }
  public NwPvPData getNwPvPData() {
    return (NwPvPData)_nwcmds[typeof(NwPvPData)];
  }
  public NwPvPAction getNwPvPAction(){
    return (NwPvPAction)_nwcmds[typeof(NwPvPAction)];
  }
  public NwPvPFinish getNwPvPFinish(){
    return (NwPvPFinish)_nwcmds[typeof(NwPvPFinish)];
  }

  public NwStoryData getNwStoryData(){
    return (NwStoryData)_nwcmds[typeof(NwStoryData)];
  }

  public NwStoryFinish getNwStoryFinish() {
    return (NwStoryFinish)_nwcmds[typeof(NwStoryFinish)];
  }



#endregion

  /// <summary>
  /// Pending command types in run order; connect reads index 0 as the command to execute. It is a
  /// non-generic ArrayList of Type objects, so each read casts back to Type.
  /// </summary>
  private ArrayList _request_cmds;

  /// <summary>
  /// Command handled by the current pass. connect sets it, and it keeps its value after the pass
  /// ends, so failedLogic, forceBreak and the dialog lambdas all see the latest one.
  /// </summary>
  private NwCmdBase _exec_cmd;

  /// <summary>
  /// Last outcome. It holds NO_ERROR after a success, the code passed to failedLogic after a
  /// failure, or INVALID_REQUEST once parse has started a token or configuration command.
  /// </summary>
  protected NetworkError _error_status;
}
