// Startup script of a background applet's context. The host exposes __gosBridge; the applet posts
// GOS messages ({id, type, action, data}) with gos.postMessage and receives the host's through
// gos.onMessage.
var gos = {
  onMessage: null,
  postMessage: function (message) {
    __gosBridge.PostMessage(JSON.stringify(message));
  }
};

function __gosReceiveMessage(json) {
  if (gos.onMessage) {
    gos.onMessage(JSON.parse(json));
  }
}
