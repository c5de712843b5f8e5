global using ZALTANO;
global using Fram;
global using ZALTANO.Message;
global using ZALTANO.JsonUtil;
